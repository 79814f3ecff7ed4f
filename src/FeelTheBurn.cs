/*
 * Defines a Fire and Charisma rallying buff centred on the caster; CanCast requires 5 points in
 * each skill. Cast starts the cooldowns, targets the hero's own object, informs the server and
 * applies the stats. It then computes the duration once and copies it into the hero's duration and
 * remaining fields before spawning the effect. The duration grows with the hero's
 * rallyingCryIncrease, and a static helper computes a duration from a Charisma point count.
 */
using UnityEngine;

public class FeelTheBurn : Spell {

	public const int _spellTypeID = 238;

	// General Spell Table Attributes
	public const float _cooldownMax = 30f;
	public const int _firePointsNeeded = 5;
	public const int _charismaPointsNeeded = 5;

	//Skill Effects
	public const float _baseSpellDuration = 10f;
	public const float _baseAoERange = 15f; 

	public const string _description = @"Rallying Cry: Feel the burn! Increasing fire damage dealt by 20% and reduces fire damaged received by 20% for self & allies within 15 meters.";

	public FeelTheBurn () : base () {
		name = "Feel The Burn!";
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
		aoeRange = _baseAoERange;
		spellClasses = new int[] {5, 11};
	}


	public override bool CanCast (Hero hero) {
		if (hero.spFire < _firePointsNeeded || hero.spCharisma < _charismaPointsNeeded) {
			UI.current.Alert("You need at least 5 points in Fire and Charisma to cast " + name);
			return false;
		}

		if (!CommonChecks()) { return false; }

		return true;
	}

	public override void Cast () {
		TriggerCooldown();
		TriggerGlobalCooldown ();
		// Uses the object of Hero.current rather than source, so the targeted cast names the local
		// hero.
		target = Hero.current.gameObject;
		SendTargetedCastToServer();
		SetSpellEffectStats();
		// The duration is computed once and reused for the remaining time, so both fields start
		// equal.
		Hero.current.feelTheBurnDuration = CalculateSpellDuration();
		Hero.current.feelTheBurnRemaining = Hero.current.feelTheBurnDuration;
		CastOnClient(true);
	}

	public override void CastOnClient(bool heros) {
		GameObject spell = GameObject.Instantiate(
			SpellTypes.current.GetSpellEffect(spellTypeID),
			new Vector2(source.transform.position.x, source.transform.position.y),
			Quaternion.identity) as GameObject;
		FeelTheBurnEffect ftb = spell.GetComponent<FeelTheBurnEffect> ();
		ftb.spell = this;
		ftb.heros = heros;
		ftb.duration = 0;
		ftb.source = source;
	}

	/// <summary>
	/// Calculates the spell duration. Applies Rallying Cry to spell duration
	/// </summary>
	/// <returns>The spell duration.</returns>
	public override float CalculateSpellDuration () {
		// Floors after scaling; for example, a rallyingCryIncrease of 0.25 turns 10 into 12.5 and
		// then 12.
		return Mathf.Floor (spellDuration * (1 + (float)Hero.current.rallyingCryIncrease));
	}

	public static float SpellInfoDuration(int skillPoints) {
		// Multiplies the per-point rallying value by the given points, so 0 points returns the
		// base 10 seconds.
		return Mathf.Floor (_baseSpellDuration * (1 + (float)(_rcPerCharisma * skillPoints)));
	}

}
