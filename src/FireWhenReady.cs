/*
 * Defines a Charisma rallying buff around the caster that needs one Charisma point. Cast starts
 * the cooldowns, targets the hero's own object, informs the server and applies the stats. It then
 * stores one computed duration in both the hero's fireWhenReady duration and remaining fields
 * before spawning the effect at the caster. The duration scales with rallyingCryIncrease, and a
 * static helper gives the duration for a Charisma point count.
 */
using UnityEngine;

public class FireWhenReady : Spell
{

	public const int _spellTypeID = 46;

	// Hero Attributes
	public const float _cooldownMax = 20f;
	public const int _skillPointsNeeded = 1;

	//Skill Effects
	public const float _baseSpellDuration = 5f;
	public const float _baseAoERange = 15f;
	public const string _description = @"Rallying Cry: Remind your team of their awesome strenth, increasing damage and healing by 20% for self & allies within 15 meters.";

	public FireWhenReady() : base ()
	{
		name 					= "Fire When Ready!";
		playerToEnemy			= false;
		playerToSelf			= true;
		playerToPlayer			= false;
		spellTypeID				= _spellTypeID;
		cooldownID				= _spellTypeID;
		cooldownMax				= _cooldownMax;
		skillPointsNeeded		= _skillPointsNeeded;
		spellDuration 			= _baseSpellDuration;

		isMagic					= false;
		isPhysical				= false;
		isWeaponSkill			= false;
		damages					= false;
		heals					= false;
		description				= _description;
		aoeRange				= _baseAoERange;
		spellClasses			= new int[] {11};
	}


	public override bool CanCast (Hero hero) {
		// Any Charisma point passes, since the minimum is 1.
		if (hero.spCharisma < _skillPointsNeeded) {
			UI.current.Alert("You need at least 1 point in Charisma to cast Fire When Ready!");
			return false;
		}

		if (!CommonChecks()) { return false; }

		return true;
	}

	public override void Cast () {
		TriggerCooldown();
		TriggerGlobalCooldown ();
		target = Hero.current.gameObject;
		SendTargetedCastToServer();
		SetSpellEffectStats();
		// The duration is computed once and copied, so the duration and remaining fields start
		// equal.
		Hero.current.fireWhenReadyDuration = CalculateSpellDuration();
		Hero.current.fireWhenReadyRemaining = Hero.current.fireWhenReadyDuration;
		CastOnClient(true);
	}

	public override void CastOnClient(bool heros) {
		GameObject spell = GameObject.Instantiate(
			SpellTypes.current.GetSpellEffect(spellTypeID),
			new Vector2(source.transform.position.x, source.transform.position.y),
			Quaternion.identity) as GameObject;
		FireWhenReadyEffect fwr = spell.GetComponent<FireWhenReadyEffect> ();
		fwr.spell = this;
		fwr.heros = heros;
		fwr.duration = 0;
		fwr.source = source;
	}

	/// <summary>
	/// Calculates the spell duration. Applies Rallying Cry to spell duration
	/// </summary>
	/// <returns>The spell duration.</returns>
	public override float CalculateSpellDuration () {
		// Floors after scaling; for example, a rallyingCryIncrease of 0.5 turns 5 into 7.5 and
		// then 7.
		return Mathf.Floor (spellDuration * (1 + (float)Hero.current.rallyingCryIncrease));
	}

	public static float SpellInfoDuration(int skillPoints) {
		// Zero points returns the base 5 seconds.
		return Mathf.Floor(_baseSpellDuration * (1 + (float)(_rcPerCharisma * skillPoints)));
	}
}
