/*
 * Defines a self-only buff that needs 5 Alchemy and 5 Water points. Cast starts the cooldowns,
 * makes the caster the target and informs the server. It then writes the fixed 30-second duration
 * into both the duration and remaining fields of the current hero, and spawns the visual effect on
 * the caster.
 */
using UnityEngine;

public class EnergyDrink : Spell
{

	public const int _spellTypeID = 231;

	// General Spell Table Attributes
	public const float _cooldownMax = 90f;
	public const int _alchemyPointsNeeded = 5;
	public const int _waterPointsNeeded = 5;

	//Skill Effects
	public const float _spellDuration = 30f;
	public const string _description = @"Refreshing! While active, all cooldowns reduced by 20%.";

	public EnergyDrink () : base () {
		name = "Energy Drink";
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
		spellClasses = new int[] {4, 6};
	}


	public override bool CanCast (Hero hero) {
		// Falling short in either skill fails the check with one shared alert, before the common
		// checks run.
		if (hero.spAlchemy < _alchemyPointsNeeded || hero.spWater < _waterPointsNeeded) {
			UI.current.Alert("You need at least 5 points in Alchemy and Water to cast " + name);
			return false;
		}

		if (!CommonChecks()) { return false; }

		return true;
	}

	public override void Cast () {
		TriggerCooldown();
		TriggerGlobalCooldown ();
		// The target has to be the caster before SendTargetedCastToServer runs, so the targeted
		// cast names the caster.
		target = source;
		SendTargetedCastToServer();
		SetSpellEffectStats();
		// The duration is the constant rather than a calculated value, so skill points do not
		// extend it.
		Hero.current.energyDrinkDuration = spellDuration;
		Hero.current.energyDrinkRemaining = spellDuration;
		CastOnClient(true);
	}

	public override void CastOnClient(bool heros) {
		GameObject spell = GameObject.Instantiate(
			SpellTypes.current.GetSpellEffect(spellTypeID),
			new Vector2(source.transform.position.x, source.transform.position.y),
			Quaternion.identity) as GameObject;
		EnergyDrinkEffect rce = spell.GetComponent<EnergyDrinkEffect> ();
		rce.spell = this;
		rce.heros = heros;
		rce.source = source;
	}


}
