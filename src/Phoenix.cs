using UnityEngine;
/// <summary>
/// Fire projectile for class 5 that explodes on hit, dealing damage, burning and stunning in an
/// area.
/// </summary>
public class Phoenix : Spell {
	
	public const int _spellTypeID = 29;
	public const float _baseRange = 20f;
	public const float _speed = 10f;
	public const float _cooldownMax = 60f;
	public const int _skillPointsNeeded = 15;
	public const float _baseDoTDuration = 3f;
	public const float _baseHitDmg = 150f;
	public const float _baseDoT = 50f;
	public const float _baseAoERange = 4f;
	public const string _description = "Summons a Phoenix to attack your target. On hit, the Phoenix explodes, damaging, burning, and stunning foes in the area.";

	public Phoenix() { //constructor
		range = _baseRange;
		name = "Phoenix";
		playerToEnemy = true;
		spellTypeID = _spellTypeID; 
		cooldownID = _spellTypeID;
		cooldownMax = _cooldownMax;
		speed = _speed;
		isMagic = true;
		isPhysical = false;
		dotMagic = true;
		damages = true;
		heals = false;
		description = _description;
		skillPointsNeeded = _skillPointsNeeded;
		damage = _baseHitDmg;
		dot = _baseDoT;
		doTDuration = _baseDoTDuration;

		// Passed on to the effect so the explosion fires when it reaches the target.
		effectOnHit = true;

		spellClasses = new int[] {5};
	}

	//check if spell can be cast
	public override bool CanCast(Hero hero) {
		if (hero.spFire < _skillPointsNeeded) { //sp check
			UI.current.Alert("You need at least "+_skillPointsNeeded+" points in Fire to cast Phoenix");
			return (false);
		}
		if (!CommonChecks()) { //dot, heal, taunt, silence, cd, etc... checks
			return (false);
		}
		// The range check uses the selected object, not the target field.
		if (!InRange (Hero.current.selectedGameObject, true)) { //range check
			return false;
		}
		return true;
	}

	//cast spell from hero
	public override void Cast() {
		// Guard against a target that died between CanCast and Cast. No server message or cooldown
		// happens in that case.
		if (target != null) {
			SendTargetedCastToServer(); //tell server
			SetSpellEffectStats();
			CastOnClient(true); //cast graphics etc...
			TriggerCooldown (); //trigger cd graphics
			TriggerGlobalCooldown ();
			Hero.current.GetNextSpellId (); //so you know which spells people are casting in order
		} else {
			Debug.Log("Phoenix->Cast: Target already died");
		}
	}

	//cast on hero or mob
	public override void CastOnClient(bool heros) {
		GameObject phoenix = SpellTypes.current.GetSpellEffect(spellTypeID); //sprite

		//Positioning
		GameObject sprite = null;
		// A null source means the cast came from the server, so the stored cast coordinates are
		// used instead of a caster position.
		if (source == null) { //came from server
			sprite = GameObject.Instantiate(phoenix,new Vector2(castToX, castToY),Quaternion.identity) as GameObject;
		} else {
			sprite = GameObject.Instantiate(phoenix,new Vector2(source.transform.position.x, source.transform.position.y),Quaternion.identity) as GameObject;
		}

		//instantiate spell, and set relevant values
		PhoenixEffect hpe = sprite.GetComponent<PhoenixEffect>();
		hpe.spell = this;
		hpe.heros = heros;
		hpe.effectOnHit = effectOnHit;
		hpe.source = source;
		hpe.target = target;
	}

	//gets base damage dealt by spell
	public override float CalculateDamage() {
		// Scales and floors the damage field itself, and returns that same value.
		damage *= (1+Hero.current.spFire*_dmgHealPerSP);
		damage = Mathf.Floor(damage); //rounds float down and converts to int
		return damage;
	}

	//calculate total dot dealt by spell
	public override float CalculateDoT() {
		// Scales and floors the dot field itself, in the same way as damage.
		dot *= (1+Hero.current.spFire*_dmgHealPerSP);
		dot = Mathf.Floor(dot);
		return dot;
	}

	//get text description for info panel for this spell
	public static new float SpellInfoDamage(int skillPoints) {
		// Rounds to nearest, while CalculateDamage floors, so the panel can show one more than is
		// dealt.
		return Mathf.Round( (1+skillPoints*_dmgHealPerSP)*_baseHitDmg) ;
	}
	/// <summary>
	/// Floors like CalculateDoT. For example, a multiplier of 1.5 gives floor(75) = 75.
	/// </summary>
	public static new float SpellInfoDoT(int skillPoints) {
		return Mathf.Floor( (1+_dmgHealPerSP*skillPoints)*_baseDoT) ;
	}

}
