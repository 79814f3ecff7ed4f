/*
 * Defines a self buff that needs 5 Alchemy and 5 Fire points. Cast starts the cooldowns, sets the
 * caster as the target, informs the server and applies the stats. It then writes the fixed
 * 15-second duration into the current hero's fireTonic duration and remaining fields and spawns
 * the effect on the caster. Skill points do not change the duration.
 */
using UnityEngine;

public class FireTonic : Spell {

	public const int _spellTypeID = 230;

	// General Spell Table Attributes
	public const float _cooldownMax = 30f;
	public const int _alchemyPointsNeeded = 5;
	public const int _firePointsNeeded = 5;

	//Skill Effects
	public const float _spellDuration = 15f;
	public const string _description = @"Can you feel it in your veins? While active, any time the caster poisons an enemy the enemy is burned for the same amount.";

	public FireTonic () : base () {
		name = "Fire Tonic";
		playerToEnemy = false;
		playerToSelf = true;
		playerToPlayer = false;
		spellTypeID = _spellTypeID;
		cooldownID = _spellTypeID;
		cooldownMax = _cooldownMax;
		spellDuration = _spellDuration;

		isMagic = false;
		isPhysical = false;
		isWeaponSkill = false;
		damages = false;
		heals = false;
		description = _description;
		spellClasses = new int[] {4, 5};
	}


	public override bool CanCast (Hero hero) {
		// Falling short in either requirement shows one combined alert and stops before the common
		// checks.
		if (hero.spAlchemy < _alchemyPointsNeeded || hero.spFire < _firePointsNeeded) {
			UI.current.Alert("You need at least 5 points in Alchemy and Fire to cast " + name);
			return false;
		}

		if (!CommonChecks()) { return false; }

		return true;
	}

	public override void Cast () {
		TriggerCooldown();
		TriggerGlobalCooldown ();
		// Must be set before SendTargetedCastToServer so the targeted cast names the caster.
		target = source;
		SendTargetedCastToServer();
		SetSpellEffectStats();
		Hero.current.fireTonicDuration = spellDuration;
		Hero.current.fireTonicRemaining = spellDuration;
		CastOnClient(true);
	}

	public override void CastOnClient(bool heros) {
		GameObject spell = GameObject.Instantiate(
			SpellTypes.current.GetSpellEffect(spellTypeID),
			new Vector2(source.transform.position.x, source.transform.position.y),
			Quaternion.identity) as GameObject;
		FireTonicEffect ftc = spell.GetComponent<FireTonicEffect> ();
		ftc.spell = this;
		ftc.heros = heros;
		ftc.source = source;
	}


}
