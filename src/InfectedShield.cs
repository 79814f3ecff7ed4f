/*
 * A self-cast buff that needs 5 Shield points, 5 Alchemy points and an equipped weapon of type 20,
 * which the alert calls a shield. Cast starts the cooldowns, makes Hero.current's GameObject the
 * target and informs the server. It then stores the 900-second duration (15 minutes) on the hero
 * as total and remaining time and spawns an InfectedShieldEffect at the source. The per-block
 * poison in the description is not computed in this class.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class InfectedShield : Spell {

	public const int _spellTypeID = 211;
	public const float _cooldownMax = 10f;
	public const int _shieldPointsNeeded = 5;
	public const int _alchemyPointsNeeded = 5;
	public const float _baseSpellDuration = 900f;
	public const string _description = "Death at their own hand. While active, poison all enemies within 1-3m each time a spell is blocked. " +
		"\n\tPoison damage dealt equal to shield block chance.\n\tRequires shield eqipped. Lasts 15 min.";

	public InfectedShield () {
		name = "Infected Shield";
		playerToEnemy = false;
		playerToSelf = true;
		playerToPlayer = false;
		spellTypeID = _spellTypeID;
		cooldownID = _spellTypeID;
		cooldownMax = _cooldownMax;
		spellDuration = _baseSpellDuration;
		isMagic = false;
		isPhysical = false;
		isWeaponSkill = false;
		damages = false;
		heals = false;
		description = _description;
		spellClasses = new int[] {1, 4};
		
	}

	/// <summary>
	/// Checks run in order: skill points, weapon type, CommonChecks. Each failure returns false,
	/// and only the first two alert here.
	/// </summary>
	public override bool CanCast (Hero hero) {
        if (hero.spShield < _shieldPointsNeeded || hero.spAlchemy < _alchemyPointsNeeded)
        {
            UI.current.Alert("You need at least " + _shieldPointsNeeded + " points in Shields and Alchemy to cast " + name);
			return false;
		}
		// Weapon type 20 is the only accepted type, and the list is rebuilt on every call.
		List<int> spellWeapons = new List<int> ();
		spellWeapons.Add (20);
		if (!SpellWeaponEquippedAny (spellWeapons)) {
			UI.current.Alert ("Equipped shield required to cast " + name);
			return false;
		}
		if (!CommonChecks ()) {
			return false;
		}
		return true;
	}

	public override void Cast () {
		TriggerCooldown();
		TriggerGlobalCooldown ();

		// Targets Hero.current's GameObject directly instead of copying source.
		target = Hero.current.gameObject;
		SendTargetedCastToServer ();
		SetSpellEffectStats ();
		// The 900 seconds are stored twice, so the hero's remaining timer starts equal to its
		// total.
		Hero.current.infectedShieldDuration = spellDuration;
		Hero.current.infectedShieldRemaining = spellDuration;
		CastOnClient (true);
	}

	public override void CastOnClient (bool heros) {
		GameObject effect = GameObject.Instantiate(SpellTypes.current.GetSpellEffect (this.spellTypeID), (Vector2)source.transform.position, Quaternion.identity);
		InfectedShieldEffect _spell = effect.GetComponent<InfectedShieldEffect> ();
		_spell.spell = this;
		_spell.heros = heros;
		_spell.source = this.source;
	}

}
