/*
 * Defines a Fire spell that rains damage on an area at a chosen object's position, falling back to
 * the caster when nothing is targeted. CanCast settles that target before the range test. Cast
 * reads the target's position both for the server message and for the local spawn point. Damage,
 * damage over time and duration scale with Fire points, the duration only for points above the 10
 * required, while the area stays a fixed 4 m.
 */
using UnityEngine;

public class FireStorm : Spell {

	public const int _spellTypeID = 28;

	// Hero Attributes
	private const float _baseRange = 15f; 
	private const float _cooldownMax = 30F;
	private const int _skillPointsNeeded = 10;

	private const float _baseDoTDuration = 3f;

	//Skill Effects
	private const float _baseSpellDuration = 3f;
	private const float _baseHitDmg = 100;
	private const float _baseDoT = 50f;
	private const float _baseAoERange = 4f;
	private const float _percentSpellDurationIncreasePerSkill = 0.10f;

	private const string _description = @"Rain down fire from the heavens causing damage and burning your foes.
	Deals damage every second to targets in area for duration of spell.";

	public FireStorm () : base () {

		name 					= "Fire Storm";
		range					= _baseRange;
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
		spellDuration 			= _baseSpellDuration;

		spellClasses			= new int[] {5};
	}

	//Cast Spell needed so long as target isn't already dead 
	public override bool CanCast (Hero hero) {
		if(hero.spFire < _skillPointsNeeded) {
			UI.current.Alert("You need at least 10 points in Fire to cast Fire Storm");
			return false;
		}

		// ReferenceEquals catches only a true null reference and bypasses Unity's overloaded
		// equality. A destroyed object that compares equal to null with == is therefore not
		// replaced here.
		if (ReferenceEquals(target, null)) {
			target = Hero.current.gameObject;
		}

		if (!CommonChecks ()) { return false; }

		// Checks the resolved target rather than the selected object, unlike the single-target
		// spells.
		if (!InRange (target, true)) { return false; }

		return true;
	}

	public override void Cast() {

		TriggerCooldown();
		TriggerGlobalCooldown(); 
		// The server receives the target's full position, while the local spawn uses only its x
		// and y.
		SendAoEAtCoordsToServer (target.transform.position);
		castToX = target.transform.position.x;
		castToY = target.transform.position.y;
		SetSpellEffectStats ();
		CastOnClient(true);
	}
		
	// Generate Stats (instead of using SpellType levels)
	public override float CalculateDoT () {
		// Scales the dot field in place, so repeated calls compound.
		dot *= 1 + Hero.current.spFire * _dmgHealPerSP;
		dot = Mathf.Floor(dot);
		return dot;
	}

	public override float CalculateDamage () {
		return Mathf.Floor(damage * (1 + Hero.current.spFire * _dmgHealPerSP));
	}

	public override float CalculateSpellDuration () {
		// With 12 Fire, 3 * (1 + 0.1 * 2) = 3.6, which RoundToInt turns into 4.
		float calcSpellDuration = spellDuration * (1 + _percentSpellDurationIncreasePerSkill * (Hero.current.spFire - _skillPointsNeeded));
		Debug.Log("Engulf.CalculateDuration: Fire Storm Duration will be " + calcSpellDuration.ToString () + " seconds");
		return Mathf.RoundToInt (calcSpellDuration);
	}
		
	public override float CalculateAoERange () {
		// Fixed at 4, the same as the base radius, so Fire points do not widen the area.
		return 4;
	}

	public static float SpellInfoDamage(int skillPoints) {
		return Mathf.Floor((1 + (_dmgHealPerSP * skillPoints)) * _baseHitDmg);
	}

	public static float SpellInfoDuration(int skillPoints) {
		// With 20 points the result is 6.
		return Mathf.Floor((1 + ((_percentSpellDurationIncreasePerSkill) * (skillPoints - _skillPointsNeeded))) * _baseSpellDuration);
	}

	public override void CastOnClient (bool heros) {

		GameObject spell = GameObject.Instantiate(
			SpellTypes.current.GetSpellEffect(spellTypeID),
			new Vector2(castToX, castToY),
			Quaternion.identity) as GameObject;
		FireStormEffect fse = spell.GetComponent<FireStormEffect> ();
		fse.spell = this;
		fse.heros = heros;
		fse.duration = spellDuration;

		float f = aoeRange / aoeRange;
		f -= 1;
		Debug.Log("FireStorm.CastOnClient: InstantAtCaster size scaled by " + ((1 + f) * _baseHitDmg).ToString () + "%");
		spell.transform.localScale += new Vector3 (f, f, 0);
	}
}
