/*
 * A targeted dagger attack that needs 5 Close Combat points, 5 Alchemy points, an equipped weapon
 * of type 14 (a dagger, per the alert) and at least 1 Tactical Advantage. CanCast validates the
 * caster and the range to the selected object. Cast sends the cast and spawns an IntravenousEffect
 * only while the target still exists. CalculateDamage takes the first equipped dagger's damage and
 * scales it by Close Combat points, and SpellInfoDamage repeats that figure for any point count.
 */
using UnityEngine;
using System.Collections.Generic;

public class Intravenous : Spell {
	
	public const int _spellTypeID = 218;
	public const float _baseRange = 2f; 
	public const int _closeCombatPointsNeeded = 5;
	public const int _alchemyPointsNeeded = 5;
	public const float _baseDuration = 0f;
	public const int _minTA = 1;
	public const string _description = "Right to the vein!" +
		"\n    Requires at least 1 Tactical Advantage." +
		"\tDeals 100% weapon dmg of 1st dagger equipped." +
		"\n    Consumes all TA to poison target for each point of TA." +
		"\n\tCooldown is the average of all equipped daggers. Requires dagger equipped.";
	
	public Intravenous() {
		range = _baseRange;
		name = "Intravenous";
		playerToEnemy = true;
		spellTypeID = _spellTypeID;
		cooldownID = _spellTypeID;
		isMagic = false;
		isPhysical = true;
		isWeaponSkill = true;
		damages = true;
		heals = false;
		description = _description;
		doTDuration = _baseDuration;
		spellClasses = new int[] {2, 4};

		spellWeapons = new List<int> {14};
	}
	
	/// <summary>
	/// Checks run in order: skill points, dagger, Tactical Advantage, CommonChecks, then range. The
	/// range check uses Hero.current.selectedGameObject, not the target field.
	/// </summary>
	public override bool CanCast (Hero hero) {
        if (hero.spCloseCombat < _closeCombatPointsNeeded || hero.spAlchemy < _alchemyPointsNeeded)
        {
            UI.current.Alert("You need at least " + _closeCombatPointsNeeded + " points in Close Combat and Alchemy to cast " + name);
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

		// The target can be destroyed between CanCast and Cast. Unity's overloaded != treats a
		// destroyed object as null, so a dead target drops the cast and spends no cooldown.
		if (target != null) {
			SendTargetedCastToServer ();
			SetSpellEffectStats ();
			CastOnClient (true);
			// Cooldowns start only after the client effect, so they are spent only on a cast that
			// actually went out.
			TriggerCooldown();
			TriggerGlobalCooldown ();
		} else {
			Debug.Log ("Intravenous.Cast: Target already died");
		}
	}

	public override void CastOnClient (bool heros) {
		GameObject effect = GameObject.Instantiate(SpellTypes.current.GetSpellEffect (this.spellTypeID), (Vector2)source.transform.position, Quaternion.identity);
		IntravenousEffect _spell = effect.GetComponent<IntravenousEffect> ();
		_spell.spell = this;
		_spell.heros = heros;
		_spell.source = this.source;
		_spell.target = this.target;
	}

	public override float CalculateDamage() {
		// The primary dagger takes precedence, and the secondary is used only when the primary is
		// not a dagger. If neither is a dagger, damage keeps whatever value it already held.
		if (Hero.current.primaryWeapon.IsDagger()) {
            damage = Hero.current.primaryWeapon.damage;
		} else if (Hero.current.secondaryWeapon.IsDagger()) {
            damage = Hero.current.secondaryWeapon.damage;
		}

        // For example, a 20-damage dagger with 0 Close Combat points gives a factor of 1 and 20
        // damage. Each point adds _dmgHealPerSP to the factor before the result is rounded down.
        damage = damage * (1f + ((float)Hero.current.spCloseCombat * _dmgHealPerSP));
		damage = Mathf.Floor (damage);
		return damage;
	}
	
	/// <summary>
	/// Uses the same weapon choice and scaling as CalculateDamage, but with supplied skill points
	/// and a local total starting at 0, so the instance's damage is not changed.
	/// </summary>
	public static float SpellInfoDamage(int skillPoints) {
		float _damage = 0f;
		if (Hero.current.primaryWeapon.IsDagger()) {
			_damage = Hero.current.primaryWeapon.damage;
		} else if (Hero.current.secondaryWeapon.IsDagger()) {
			_damage = Hero.current.secondaryWeapon.damage;
		}
		_damage = _damage * (1f + ((float)skillPoints * _dmgHealPerSP));
		return Mathf.Floor (_damage);
	}
}
