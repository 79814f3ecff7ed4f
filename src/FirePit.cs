/*
 * Defines a Fire and Close Combat spell that drops a burning area at the caster's feet. Besides 5
 * points in each skill, CanCast requires at least one tactical advantage. Cast records the hero's
 * coordinates as the cast point, sends an area cast and applies the stats. It then sets aoeRange
 * to the hero's tactical-advantage count, spawns the effect at that point and starts the
 * cooldowns. Hit damage, damage over time and duration scale with Fire points.
 */
using UnityEngine;

public class FirePit : Spell {

	public const int _spellTypeID = 219;

	// Hero Attributes
	public const float _cooldownMax = 15f;
	public const int _closeCombatPointsNeeded = 5;
	public const int _firePointsNeeded = 5;

	public const float _baseDoTDuration = 3f;

	//Skill Effects
	public const float _baseSpellDuration = 5f;
	public const float _baseHitDmg = 100;
	public const float _baseDoT = 50f;
	public const float _baseAoERange = 1f;
	public const float _percentSpellDurationIncreasePerSkill = 0.025f;
	public const int _minTA = 1;

	public const string _description = @"Stomp on this! Drop a fire pit at your feet.
	Deals damage every second to targets in area for duration of spell.
	Requires at least 1 TA to cast.";

	public FirePit () : base () {

		name 					= "Fire Pit";					
		spellTypeID				= _spellTypeID;						
		cooldownID				= _spellTypeID;							
		cooldownMax 			= _cooldownMax;						
		isMagic					= true;							
		isPhysical				= false;	
		dotMagic 				= true;
		damages					= true;						
		heals 					= false;
		description				= _description;	
		//Skill Effect Variables
		damage					= _baseHitDmg;
		dot						= _baseDoT;
		aoeRange 				= _baseAoERange;
		doTDuration				= _baseDoTDuration;	
		spellDuration 			= _baseSpellDuration;

		spellClasses			= new int[] {2, 5};
	}

	//Cast Spell at current location so long as target isn't already dead 
	public override bool CanCast (Hero hero) {
		if (hero.spCloseCombat < _closeCombatPointsNeeded || hero.spFire < _firePointsNeeded) {
			UI.current.Alert("You need at least 5 points in Close Combat and Fire to cast " + name);
			return false;
		}

		// Checked after the skill requirement, so a hero who lacks both sees only the skill alert.
		if (hero.tacticalAdvantages < _minTA) {
			UI.current.Alert("You need at least " + _minTA.ToString() + " Tactical Advantage to cast " + name);
			return false;
		}

		if (!CommonChecks()) { return false; }

		return true;
	}

	public override void Cast() {
		// castToX and castToY must be set before CastOnClient, which spawns the prefab at these
		// coordinates rather than at source.
		castToX = Hero.current.x;
		castToY = Hero.current.y;
		SendAoECastToServer ();
		SetSpellEffectStats ();
		// Runs after SetSpellEffectStats, so the tactical-advantage count replaces whatever the
		// stats step left in aoeRange.
		aoeRange = Hero.current.tacticalAdvantages;
		CastOnClient(true);
		TriggerCooldown();
		TriggerGlobalCooldown();
		Hero.current.GetNextSpellId ();
	}

	// Generate Stats (instead of using SpellType levels)
	public override float CalculateDoT () {
		// Unlike CalculateDamage below, this scales the dot field in place.
		dot *= 1 + Hero.current.spFire * _dmgHealPerSP;
		dot = Mathf.Floor(dot);
		return dot;
	}

	public override float CalculateDamage () {
		// Returns a new value and leaves the damage field unchanged.
		return Mathf.Floor(damage * (1 + Hero.current.spFire * _dmgHealPerSP));
	}

	public override float CalculateSpellDuration () {
		// Only Fire points above 5 extend the duration; with 15 Fire, 5 * 1.25 = 6.25, which
		// rounds to 6.
		float calcSpellDuration = spellDuration * (1 + _percentSpellDurationIncreasePerSkill * (Hero.current.spFire - _firePointsNeeded));
		Debug.Log("FirePit.CalculateDuration: Fire Pit Duration will be " + calcSpellDuration.ToString () + " seconds");
		return Mathf.RoundToInt (calcSpellDuration);
	}

	public override float CalculateAoERange () {
		return _baseAoERange;
	}

	public static float SpellInfoDamage(int skillPoints) {

		// Counts every skill point given, not only those above a minimum.
		return Mathf.Floor((1 + (_dmgHealPerSP) * skillPoints) *_baseHitDmg);

	}

	public static float SpellInfoDuration(int skillPoints) {
		// With 13 points the result is 6.
		return Mathf.Floor(((1 + (_percentSpellDurationIncreasePerSkill) * (skillPoints - _firePointsNeeded)) * _baseSpellDuration));
	}



	public override void CastOnClient (bool heros) {

		GameObject spell = GameObject.Instantiate(
			SpellTypes.current.GetSpellEffect(spellTypeID),
			new Vector2(castToX, castToY),
			Quaternion.identity) as GameObject;
		FirePitEffect fp = spell.GetComponent<FirePitEffect> ();
		fp.spell = this;
		fp.heros = heros;
		fp.duration = spellDuration;

		float f = aoeRange / aoeRange;
		f -= 1;

		Debug.Log("FirePit->CastOnClient: InstantAtCaster size scaled by " + ((1 + f) * _baseHitDmg).ToString () + "%");
		spell.transform.localScale += new Vector3 (f, f, 0);
	}


}
