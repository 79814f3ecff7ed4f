/*
 * Defines the entry Fire projectile spell: one Fire point, a selected enemy in range, and a hit
 * plus a burn. Cast tells the server first, applies the stats and spawns the projectile at the
 * caster with its source and target. It then starts the cooldowns and requests the next spell id,
 * and skips all of this if the target is gone. Hit damage and burn both scale with Fire points at
 * the shared per-point rate, and the static helpers compute the same scaling from a point count.
 */
using UnityEngine;

public class Fireball : Spell {
	public const int _spellTypeID = 26;

	// Hero Attributes
	public const float _baseRange = 15f;
	public const float _speed = 20.0f;
	public const float _cooldownMax = 2F;
	public const int _skillPointsNeeded = 1;

	public const float _baseDoTDuration = 3f;

	//Skill Effects
	public const float _baseHitDmg = 150;
	public const float _baseDoT = 50f;

	public const string _description = @"Casts a concentrated ball of fire at the enemy.
			On hit, fireball will cause burning.";

	public Fireball () : base () {

		range					= _baseRange;	
		name 					= "Fireball";	
		playerToEnemy			= true;	
		spellTypeID				= _spellTypeID;						
		cooldownID				= _spellTypeID;							
		cooldownMax 			= _cooldownMax;						
		speed 					= _speed;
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
		doTDuration				= _baseDoTDuration;	

		spellClasses			= new int[] {5};

	}

	//Cast Spell on target so long as target isn't already dead 
	public override bool CanCast (Hero hero) {
		if(hero.spFire < _skillPointsNeeded) { 
			UI.current.Alert("You need at least 1 point in Fire to cast Fireball");
			return false;
		}

		if (!CommonChecks()) { return false; }

		// Range is checked against the selected object, while Cast works with target.
		if (!InRange(Hero.current.selectedGameObject, true)) { return false; }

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
			Debug.Log("Fireball->Cast: Target already died");
		}
	}

	public override void CastOnClient(bool heros) {
		GameObject spell = GameObject.Instantiate(
			SpellTypes.current.GetSpellEffect(spellTypeID),
			new Vector2(source.transform.position.x, source.transform.position.y),
			Quaternion.identity) as GameObject;
		FireballEffect fb = spell.GetComponent<FireballEffect> ();
		fb.spell = this;
		fb.heros = heros;
		fb.effectOnHit = effectOnHit;
		fb.source = source;
		fb.target = target;
		// Puts the projectile on the caster's sorting layer. The log line after it needs a
		// SpriteRenderer on the spawned prefab, or GetComponent returns null.
		SetLayer(source, spell);
		Debug.Log(name + " cast to sorting layer + " + spell.gameObject.GetComponent<SpriteRenderer>().sortingLayerName);
	}

	public override float CalculateDamage () {
		// Scales the damage field in place, so a second call compounds on the first result.
		damage *= 1 + Hero.current.spFire * _dmgHealPerSP;
		damage = Mathf.Floor(damage);
		return damage;
	}

	public override float CalculateDoT () {
		// Scales the dot field in place at the same per-point rate as the hit damage.
		dot *= 1 + Hero.current.spFire * _dmgHealPerSP;
		dot = Mathf.Floor(dot);
		return dot;
	}

	public static float SpellInfoDamage(int skillPoints) {
		// Uses the same rate as CalculateDamage but takes the given points and changes no field.
		return Mathf.Floor((1 + (_dmgHealPerSP * skillPoints)) * _baseHitDmg);
	}

	public static float SpellInfoDoT(int skillPoints) {
		return Mathf.Floor((1 + (_dmgHealPerSP * skillPoints)) * _baseDoT);
	}
}
