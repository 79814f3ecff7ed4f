/*
 * Defines a Fire spell that burns a selected enemy and the enemies around it, with no direct hit
 * damage because the base damage is 0. Casting follows the same order as the projectile spells:
 * send, stats, spawn, cooldowns. Here, though, the effect spawns at the target and is scaled to
 * the area radius. The Calculate overrides derive the damage over time, its duration and the
 * radius from the hero's Fire points, and the static SpellInfo helpers compute the same kinds of
 * values from a given point count.
 */
using UnityEngine;

public class Engulf : Spell {
	public const int _spellTypeID = 27;

	// Hero Attributes
	public const float _baseRange = 15f;
	public const float _cooldownMax = 5F;
	public const int _skillPointsNeeded = 5;

	public const float _baseDoTDuration = 3f;

	//Skill Effects
	public const float _baseHitDmg = 0;

	public const float _baseDoT = 60f;
	public const float _baseAoERange = 2.5f;

	public const float _percentDoTDurationIncreasePerSkill = 0.06f;
	public const float _percentAoERangeIncreasePerSkill = 0.05f;

	public const string _description = "Engulfs the target and surrounding enemies in flames causing Burn.";

	public Engulf () : base () {

		range					= _baseRange;	
		name 					= "Engulf";	
		playerToEnemy			= true;	
		spellTypeID				= _spellTypeID;						
		cooldownID				= _spellTypeID;							
		cooldownMax 			= _cooldownMax;						
		isMagic					= true;							
		isPhysical				= false;	
		dotMagic 				= true;
		damages					= true;						
		heals 					= false;
		description				= _description;	
		skillPointsNeeded		= _skillPointsNeeded;
		//Skill Effect Variables

		damage					= _baseHitDmg;
		dot						= _baseDoT;
		aoeRange 				= _baseAoERange;
		doTDuration				= _baseDoTDuration;	

		spellClasses			= new int[] {5};
	}

	//Cast Spell on target enemy within range so long as target isn't already dead 
	public override bool CanCast (Hero hero) {
		if (hero.spFire < _skillPointsNeeded) {
			UI.current.Alert("You need at least 5 points in Fire to cast Engulf");
			return false;
		}

		if (!CommonChecks ()) {
			return false;
		}

		if (!InRange (Hero.current.selectedGameObject, true)) {
			return false;
		}

		return true;
	}

	public override void Cast() {
		if (target != null) {
			SendTargetedCastToServer ();
			SetSpellEffectStats ();
			CastOnClient(true);
			TriggerCooldown();
			TriggerGlobalCooldown();
			Hero.current.GetNextSpellId();
		}
		else {
			Debug.Log("Engulf->Cast: Target already died");
		}

	}

	public override void CastOnClient(bool heros) {

		GameObject spell = GameObject.Instantiate(
			SpellTypes.current.GetSpellEffect(spellTypeID),
			new Vector2(target.transform.position.x, target.transform.position.y),
			Quaternion.identity) as GameObject;
		EngulfEffect fp = spell.GetComponent<EngulfEffect> ();
		fp.spell = this;
		fp.heros = heros;
		fp.duration = 0;
		fp.target = target;

		// f is the fraction by which aoeRange exceeds the base radius, and it is added to the
		// prefab's scale. For example, an aoeRange of 3.75 gives 1.5 - 1 = 0.5, so a scale of 1
		// becomes 1.5 in x and y while z is untouched.
		float f = aoeRange / _baseAoERange;
		f -= 1;

		Debug.Log("Engulf->CastOnClient: InstantAtCaster size scaled by " + ((1 + f) * 100).ToString () + "%");
		spell.transform.localScale += new Vector3 (f, f, 0);
	}

	public override float CalculateDoT () {
		// Mutates the dot field in place, so calling this again on the same instance compounds the
		// increase.
		dot *= 1 + Hero.current.spFire * _dmgHealPerSP;
		dot = Mathf.Floor(dot);
		return dot;
	}

	public override float CalculateDoTDuration () {
		// Growth counts only the points above the 5 required; with 15 Fire, 3 * (1 + 0.06 * 10) =
		// 4.8, which RoundToInt turns into 5.
		float calcDoTDuration = doTDuration * (1 + _percentDoTDurationIncreasePerSkill * (Hero.current.spFire - _skillPointsNeeded));
		Debug.Log("Engulf->CalculateDuration: Engulf Duration will be " + calcDoTDuration.ToString () + " seconds");
		return Mathf.RoundToInt (calcDoTDuration);
	}

	public override float CalculateAoERange () {
		// With 15 Fire, 2.5 * (1 + 0.05 * 10) gives 3.75 m; no rounding is applied here.
		float calcAoERange = aoeRange * (1 + _percentAoERangeIncreasePerSkill * (Hero.current.spFire - _skillPointsNeeded));
		Debug.Log("Engulf->CalculateAoERange: Engulf AoE Range will be " + calcAoERange.ToString () + " meters");
		return calcAoERange;
	}

	public static float SpellInfoDoTDuration(int skillPoints) {

		// Floors the result, so 15 points turn 4.8 into 4.
		return Mathf.Floor((1 + (_percentDoTDurationIncreasePerSkill) * (skillPoints - _skillPointsNeeded)) * _baseDoTDuration);

	}
	public static float SpellInfoAoE(int skillPoints) {

		// Floors the result, so 15 points turn 3.75 into 3.
		return Mathf.Floor((1 + (_percentAoERangeIncreasePerSkill) * (skillPoints - _skillPointsNeeded)) * _baseAoERange);

	}

	public static float SpellInfoDoT(int skillPoints) {
		return Mathf.Floor((1 + (_dmgHealPerSP * skillPoints)) * _baseDoT);
	}
}
