/*
 * Defines a timed area lightning spell cast at a point. CanCast checks Lightning skill points,
 * falls back to the current hero as target, then runs the shared checks and a range check. Cast
 * starts both cooldowns, stores the target's position, notifies the server, sets effect stats and
 * spawns the effect locally at that stored point. The effect receives this spell and its duration.
 * CalculateDamage scales by the hero's Lightning points, while the static info helpers take skill
 * points as a parameter for display.
 */
using UnityEngine;

public class LightningStorm : Spell{

	public const int _spellTypeID = 39;
	public const float _baseRange = 15f;
	public const float _cooldownMax = 30f;
	public const int _skillPointsNeeded = 15;
	public const float _baseSpellDuration = 5f;
	public const float _baseHitDmg = 10f;
	public const float _baseAoERange = 5f;
	public const string _description = "Scour your foes with a storm of lightning.\n\tStacks Potential Energy and triggers Arc Blast on each target in area each second for 5 seconds.";

	public LightningStorm() { //constructor
		name = "Lightning Storm";

		range = _baseRange;
		spellTypeID = _spellTypeID;
		cooldownID = _spellTypeID;
		cooldownMax = _cooldownMax;
		isMagic = true;
		isPhysical = false;
		dotMagic = true;
		damages = true;
		heals = false;

		description = _description;

		skillPointsNeeded = _skillPointsNeeded;

		damage = _baseHitDmg;
		aoeRange = _baseAoERange;
		spellDuration = _baseSpellDuration;

		spellClasses = new int[] {7};
	}

	//check if spell can be cast
	public override bool CanCast(Hero hero) {
		// The skill check runs first and returns before target is touched, so a failed check
		// leaves target as it was.
		if (hero.spLightning < _skillPointsNeeded) { //sp check
			UI.current.Alert("You need at least "+_skillPointsNeeded+" points in Lightning to cast Lightning Storm");
			return (false);
		}

		// With no target, the hero's own game object is used, so the range check and the cast
		// position below use the hero's location.
		if (target == null) { //self cast
			target = Hero.current.gameObject;
		}

		if (!CommonChecks()) {
			return (false);
		}

		if (!InRange (target, true)) { //range check
			return false;
		}
		return true;
	}

	//cast spell from hero
	public override void Cast() {
		TriggerCooldown();
		TriggerGlobalCooldown();

		// The position is copied now, before the server call. CastOnClient spawns the effect at
		// these fixed coordinates rather than on the target object.
		castToX = target.transform.position.x;
		castToY = target.transform.position.y;
		SendTargetedCastToServer();
		SetSpellEffectStats();
		CastOnClient(true);
	}

	public override float CalculateAoERange() {
		return _baseAoERange;
	}

	public override float CalculateDamage() {
		// Scales the stored base damage by the hero's Lightning points and floors the result.
		return Mathf.Floor(damage * (1f+Hero.current.spLightning*_dmgHealPerSP));
	}
		
	//cast on hero or mob
	public override void CastOnClient(bool heros) {
		//instantiate spell, and set relevant values
		LightningStormEffect se = (GameObject.Instantiate(SpellTypes.current.GetSpellEffect(spellTypeID),new Vector2(castToX, castToY),Quaternion.identity) as GameObject).GetComponent<LightningStormEffect>();
		se.spell = this;
		se.heros = heros;
		se.duration = spellDuration;
	}

	//get text description for info panel for this spell
	public static new int SpellInfoPEStacks(int skillPoints) {
		// Below 20 points gives 3 stacks, and 20 or more gives 5. For example, 19 gives 3 and 20
		// gives 5.
		if (skillPoints < 20)
			return 3;
		else
			return 5;
	}
	public static float SpellInfoDamage(int skillPoints) {
		// Uses the passed skill points rather than the hero's. It rounds to the nearest whole
		// number, whereas CalculateDamage floors.
		return Mathf.Round( (1+skillPoints*_dmgHealPerSP)*_baseHitDmg) ;
	}
		
}
