/*
 * A targeted dagger strike that needs 10 Close Combat points, an equipped weapon of type 14 and at
 * least 1 Tactical Advantage, with a 10-second cooldown. CanCast validates the caster and the
 * range to the selected object. Cast sends the cast and spawns a KneeEffect only while the target
 * exists, and starts the cooldowns afterwards. CalculateDamage weighs up to two equipped daggers,
 * the first at 50% and the second at 25%, then scales the sum by Close Combat points.
 * SpellInfoDamage computes the same figure from a supplied point count.
 */
using UnityEngine;
using System.Collections.Generic;

public class Knee : Spell {
	
	public const int _spellTypeID = 13;
	public const float _baseRange = 2f; 
	public const int _skillPointsNeeded = 10;
	public const float _primaryWeight = 0.5f;
	public const float _secondaryWeight = 0.25f;
	public const float _cooldownMax = 10f;
	public const int _minTA = 1;
	public const string _description = "Knees the target in a sensitive area." +
		"\n\tDeals 50% weapon damage of 1st dagger equipped, 25% of 2nd if equpped.\n\tConsumes all Tactical Advantage, triggers cooldowns on target for spells with cooldowns: 1TA=2s, 3s, 5s, 10s, any." +
		"\n\tGains 2 TA.";
	
	public Knee() {
		range = _baseRange;
		name = "Knee";
		playerToEnemy = true;
		spellTypeID = _spellTypeID;
		cooldownID = _spellTypeID;
		isMagic = false;
		isPhysical = true;
		damages = true;
		heals = false;
		description = _description;
		skillPointsNeeded = _skillPointsNeeded;
		cooldownMax = _cooldownMax;
		spellClasses = new int[] {2};

		spellWeapons = new List<int> {14};
	}
	
	/// <summary>
	/// Checks run in order: skill points, dagger, Tactical Advantage, CommonChecks, then range to
	/// Hero.current.selectedGameObject.
	/// </summary>
	public override bool CanCast (Hero hero) {
        if (hero.spCloseCombat < _skillPointsNeeded)
        {
            UI.current.Alert("You need at least " + _skillPointsNeeded.ToString() + " points in Close Combat to cast Knee");
			return false;
		}
		if (!SpellWeaponEquippedAny(spellWeapons)) {
			UI.current.Alert("Equipped dagger required to cast " + name);
			return false;
		}
		if (hero.tacticalAdvantages < _minTA) {
			UI.current.Alert ("You need at least " + _minTA.ToString() + " Tactical Advantage to cast " + name);
			return false;
		}
		if (!CommonChecks ())
		{
			return false;
		}
		if (InRange(Hero.current.selectedGameObject, true) == false) {
			return false;
		}
		return true;
	}
	
	public override void Cast () {
		// A destroyed target compares equal to null under Unity's operator, so the cast is dropped
		// and no cooldown is spent.
		if (target != null) {
			SendTargetedCastToServer ();
			SetSpellEffectStats ();
			CastOnClient (true);
			TriggerCooldown();
			TriggerGlobalCooldown ();
		} else {
			Debug.Log ("Knee.Cast: Target already died");
		}
	}
	
	public override void CastOnClient (bool heros) {
		GameObject effect = GameObject.Instantiate(SpellTypes.current.GetSpellEffect (this.spellTypeID), (Vector2)source.transform.position, Quaternion.identity);
		KneeEffect _spell = effect.GetComponent<KneeEffect> ();
		_spell.spell = this;
		_spell.heros = heros;
		_spell.source = this.source;
		_spell.target = this.target;
	}
	
	public override float CalculateDamage() {
		// _addPrimaryWeight records whether the primary slot already took the 50% share; if it
		// did, the secondary gets 25% instead.
		bool _addPrimaryWeight = false;
		if (Hero.current.primaryWeapon != null && Hero.current.primaryWeapon.IsDagger()) {
            // This adds onto the current damage field rather than replacing it, so the result
            // builds on whatever damage held before the call.
            damage += Hero.current.primaryWeapon.damage * _primaryWeight;
			_addPrimaryWeight = true;
		} 
		if (Hero.current.secondaryWeapon != null && Hero.current.secondaryWeapon.IsDagger()) {
			// For example, a primary of 20 and a secondary of 12 give 10 + 3 = 13. A non-dagger
			// primary with a 12-damage secondary gives 6, because the secondary then takes the 50%
			// weight.
			if (_addPrimaryWeight) {
				damage += Hero.current.secondaryWeapon.damage * _secondaryWeight;
			} else {
				damage += Hero.current.secondaryWeapon.damage * _primaryWeight;
			}

		}
        // The weighted sum is scaled by 1 + spCloseCombat × _dmgHealPerSP and then rounded down.
        damage = damage * (1f + ((float)Hero.current.spCloseCombat * _dmgHealPerSP));
		damage = Mathf.Floor (damage);
		return damage;
	}
	
	public static float SpellInfoDamage(int skillPoints) {
		// Uses the same weighting as CalculateDamage but starts from a local total of 0, so the
		// instance's damage is neither read nor changed.
		bool _addPrimaryWeight = false;
		float _damage = 0f;
		if (Hero.current.primaryWeapon != null && Hero.current.primaryWeapon.IsDagger()) {
			_addPrimaryWeight = true;
			_damage += Hero.current.primaryWeapon.damage * _primaryWeight;
		} 
		if (Hero.current.secondaryWeapon != null && Hero.current.secondaryWeapon.IsDagger()) {
			if (_addPrimaryWeight) {
				_damage += Hero.current.secondaryWeapon.damage * _secondaryWeight;
			} else {
				_damage += Hero.current.secondaryWeapon.damage * _primaryWeight;
			}
			
		}
		_damage *= (1f + ((float)skillPoints * _dmgHealPerSP));
		return Mathf.Floor (_damage);
	}
}
