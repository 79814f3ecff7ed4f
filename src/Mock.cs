using UnityEngine;

/// <summary>
/// Shield taunt for class 1. It deals a small fixed hit and the effect raises impact on the target.
/// </summary>
public class Mock : Spell {
	
	public const int _spellTypeID = 7;
	public const float _baseRange = 10f;
	public const float _cooldownMax = 15f;
	public const int _skillPointsNeeded = 5;
	public const float _percentCooldownDecresePerSkill = 0.01f;
	public const float _impactIncrease = .5f;
	public const float _baseHitDmg = 10f;
	public const string _description = "Mock the target relentlessly increasing impact on that target by 50%\n\tAlso deals minor emotional damage.";

	public Mock() { //constructor
		range = _baseRange;
		name = "Mock";
		playerToEnemy = true;
		spellTypeID = _spellTypeID;
		cooldownID = _spellTypeID;
		cooldownMax = _cooldownMax;
		damage = _baseHitDmg;
		isMagic = false;
		isPhysical = true;
		damages = true;
		description = _description;
		skillPointsNeeded = _skillPointsNeeded;
		spellClasses = new int[] {1};
	}

	//check if spell can be cast
	public override bool CanCast(Hero hero) {
		if (hero.spShield < _skillPointsNeeded) { //sp check
			UI.current.Alert("You need at least "+_skillPointsNeeded+" points in Shields to cast Mock");
			return (false);
		}
		if (!CommonChecks()) { //dot, heal, taunt, silence, cd, etc... checks
			return (false);
		}
		// The range check uses the currently selected object, not the target field.
		if (!InRange (Hero.current.selectedGameObject, true)) { //range check
			return false;
		}
		return true;
	}
		
	//get cooldown based on skill
	public override float GetBaseCooldown() {
		// Cooldown drops 1% per Shield point above the 5 needed to cast. For example, 15 points
		// gives 30 * 0.9 = 13.5 seconds.
		float percentDecrese = 1 - (_percentCooldownDecresePerSkill*(Hero.current.spShield-5));
		return (_cooldownMax*percentDecrese);
	}

	//cast spell from hero
	public override void Cast() {
		// The target can die between CanCast and Cast. In that case nothing is sent and no
		// cooldown starts.
		if (target != null) {
			SendTargetedCastToServer(); //tell server
			SetSpellEffectStats();
			CastOnClient(true); //cast graphics etc...
			TriggerCooldown(); //trigger cd graphics
			TriggerGlobalCooldown();
			// Advances the hero's spell id so casts can be ordered. This runs after the cooldowns
			// are triggered.
			Hero.current.GetNextSpellId(); //so you know which spells people are casting in order
		} else {
			Debug.Log("Mock->Cast: Target already died");
		}
	}

	//cast on hero or mob
	public override void CastOnClient(bool heros) {
		//instantiate spell, and set relevant values 
		MockEffect me = (GameObject.Instantiate(SpellTypes.current.GetSpellEffect(spellTypeID),new Vector2(source.transform.position.x, source.transform.position.y),Quaternion.identity) as GameObject).GetComponent<MockEffect>();
		me.spell = this;
		me.heros = heros;
		me.source = source;
		me.target = target;
	}

	//gets base damage dealt by spell
	public override float CalculateDamage() {
		// Not scaled by skill points, so the hit stays at the base 10 damage.
		return Mathf.Floor(damage); //rounds float down and converts to int
	}

	//get text description for info panel for this spell
	public static new float SpellInfoCooldown(int skillPoints) {
		// Panel formula. It takes the raw points and does not subtract the 5-point offset used by
		// GetBaseCooldown. For example, 15 points gives round(0.85 * 15) = 13.
		return Mathf.Round(  (1-_percentCooldownDecresePerSkill*skillPoints)*_cooldownMax  );
	}
}
