/*
 * Defines a Lightning spell that fires a projectile from the caster at a selected enemy. CanCast
 * checks the Lightning points, the common checks and the range. Cast then tells the server, sets
 * the effect stats, spawns the local projectile and starts the cooldowns, in that order. The
 * spawned EnergyBallEffect receives this spell, the source and the target, so it works from this
 * instance's values. The static helpers compute display values from a given skill-point count
 * without reading Hero state.
 */
using UnityEngine;

public class EnergyBall : Spell {

	public const int _spellTypeID = 36;

	// Hero Attributes
	public const float _baseRange = 15f;
	public const float _speed = 20.0f;
	public const float _cooldownMax = 2F;
	public const int _skillPointsNeeded = 1;

	public const float _baseDoTDuration = 3f;

	//Skill Effects
	public const float _baseHitDmg = 100;

	public const float _baseShockChance = 0.02f;
	public const float _baseTotalShockChance = 0.01f;
	public const float _chanceIncreasePerSkillPoint = 0.5f;
	public const string _description = @"Casts a concentrated ball of energy at the enemy.
			On hit, Energy Ball also stacks Potential Energy on the target and other targets within 5m.";

	public EnergyBall () : base () {

		range					= _baseRange;	
		name 					= "Energy Ball";	
		playerToEnemy			= true;	
		spellTypeID				= _spellTypeID;						
		cooldownID				= _spellTypeID;							
		cooldownMax 			= _cooldownMax;						
		speed 					= _speed;
		isMagic					= true;							
		isPhysical				= false;						
		damages					= true;						
		heals 					= false;
		description				= _description;	
		skillPointsNeeded		= _skillPointsNeeded;
		//Skill Effect Variables

		damage					= _baseHitDmg;
		doTDuration				= _baseDoTDuration;	

		effectOnHit 			= true;

		spellClasses			= new int[] {7};

	}

	//Cast Spell on target so long as target isn't already dead 
	public override bool CanCast (Hero hero) {
		// Only Lightning points gate this spell, and the minimum is 1, so any point passes.
		if (hero.spLightning < _skillPointsNeeded) {
			UI.current.Alert("You need at least 1 point in Lightning to cast Energy Ball");
			return false;
		}
		if (!CommonChecks()) { return false; }
		if (!InRange(Hero.current.selectedGameObject, true)) { return false; }

		return true;
	}

	public override void Cast() {
		// A target that is gone skips the whole cast, so no server message is sent and no cooldown
		// is spent.
		if (target != null) {
			SendTargetedCastToServer ();
			SetSpellEffectStats ();
			CastOnClient(true);
			TriggerCooldown();
			TriggerGlobalCooldown();
			Hero.current.GetNextSpellId();
		}
		else {
			Debug.Log("EnergyBall->Cast: Target already died");
		}
	}

	public override void CastOnClient(bool heros) {

		// The projectile starts at the caster's x and y; converting the Vector2 leaves z at 0.
		GameObject spell = GameObject.Instantiate(
			SpellTypes.current.GetSpellEffect(spellTypeID),
			new Vector2(source.transform.position.x, source.transform.position.y),
			Quaternion.identity) as GameObject;
		EnergyBallEffect fb = spell.GetComponent<EnergyBallEffect> ();
		fb.spell = this;
		fb.heros = heros;
		fb.effectOnHit = effectOnHit;
		fb.source = source;
		fb.target = target;
	}

	public override float CalculateDamage () {
		// Scales the stored damage field in place by 1% per Lightning point, so a second call
		// compounds on the first result; with 50 points, 100 becomes roughly 150 before flooring.
		damage *= 1 + (Hero.current.spLightning * 0.01f);
		damage = Mathf.Floor(damage);
		return damage;
	}
	/// <summary>
	/// The stack count steps from 1 to 2 at 15 skill points: 14 gives 1, and 15 or more give 2.
	/// </summary>
	public static int PotentialEnergyStacks (int skillPoints) {
		if(skillPoints < 15) {
			return 1;
		}
		else {
			return 2;
		}
	}
	public static float SpellInfoDamage (int skillPoints) {
		// Rounds rather than floors; with 25 points, 1.25 * 100 gives 125.
		return Mathf.Round((1 + (skillPoints * 0.01f)) * _baseHitDmg);
	}
}
