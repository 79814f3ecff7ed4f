using UnityEngine;
/// <summary>
/// Mutated-form leap. The effect moves the hero to the target at the given speed and poisons on
/// hit.
/// </summary>
public class Mutate_Pounce : Spell {
	
	public const int _spellTypeID = 63;
	public const float _baseRange = 8f;
	public const float _cooldownMax = 10f;
	public const int _skillPointsNeeded = 20;
	public const float _baseDoT = 15f;
	public const float _baseHitDmg = 5f;
	public const float _speed = 20f;
	public const float _baseDoTDuration = 3;
	public const string _description = "Pounce on your target, hitting it poisoning it.";

	public Mutate_Pounce() { //constructor
		range = _baseRange;
		name = "Pounce";
		playerToEnemy = true;
		spellTypeID = _spellTypeID;
		cooldownID = _spellTypeID;
		cooldownMax = _cooldownMax;
		damage = _baseHitDmg;
		speed = _speed;
		dotPhysical = true;
		isMagic = false;
		isPhysical = true;
		damages = true;
		description = _description;
		skillPointsNeeded = _skillPointsNeeded;
		spellClasses = new int[] {4};
	}

	//check if spell can be cast
	public override bool CanCast (Hero hero) {
		if (hero.spAlchemy < _skillPointsNeeded) { //sp check
			UI.current.Alert("You need at least "+_skillPointsNeeded+" points in Alchemy to cast Pounce");
			return (false);
		}
		if (!CommonChecks ()) { //dot, heal, taunt, silence, cd, etc... checks
			return (false);
		}
		// The range check uses the selected object, while Cast uses the target field.
		if (!InRange (Hero.current.selectedGameObject, true)) { //range check
			return false;
		}
		return true;
	}

	//calculate range
	public override float CalculateRange() {
		return _baseRange; 
	}

	//cast spell from hero
	public override void Cast() {
		// If the target died after CanCast, nothing is sent and no cooldown is used.
		if (target != null) {
			// The hero is flagged as moving under spell control before the leap effect spawns.
			Hero.current.spellMoving = true;
			SendTargetedCastToServer (); //tell server
			SetSpellEffectStats();
			CastOnClient (true); //cast graphics etc...
			TriggerCooldown (); //trigger cd graphics
			TriggerGlobalCooldown ();
			Hero.current.GetNextSpellId (); //so you know which spells people are casting in order
		} else {
			Debug.Log("Mutate_Pounce->Cast: Target already died");
		}
	}

	//cast on hero or mob
	public override void CastOnClient(bool heros) {
		//instantiate spell, and set relevant values 
		Mutate_PounceEffect mpe = (GameObject.Instantiate(SpellTypes.current.GetSpellEffect(spellTypeID),new Vector2(source.transform.position.x, source.transform.position.y),Quaternion.identity) as GameObject).GetComponent<Mutate_PounceEffect>();
		mpe.spell = this;
		mpe.heros = heros;
		mpe.speed = speed;
		mpe.source = source;
		mpe.target = target;
	}

	//calculate total dot dealt by spell
	public override float CalculateDoT() {
		// Unlike Bite, damage is not floored before the divisions, so this can round one higher.
		// For example, 31.5 / 2 / 3 floors to 5. With no primary weapon, the DoT is 0.
		Item i = Hero.current.primaryWeapon;
		if (i != null)
			return Mathf.Floor(i.damage * (1f+Hero.current.spAlchemy*_dmgHealPerSP) / i.cooldown/3f);
		else
			return 0f;
	}

	//gets dot duration
	public override float CalculateDoTDuration() {
		return _baseDoTDuration;
	}
}
