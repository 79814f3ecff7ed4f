using UnityEngine;
/// <summary>
/// Alchemy finisher that turns remaining poison on the target into instant damage.
/// </summary>
public class Overdose : Spell {
	
	public const int _spellTypeID = 22;
	public const float _baseRange = 10f;
	public const float _cooldownMax = 25f;
	public const int _skillPointsNeeded = 5;
	public const string _description = "Douse your enemy with an overdose of poision.\n\tFor each stack of poision on the enemy, damages that enemy for the amount of damage done by that stack of poision times the time remaining on that stack of poison.";

	public Overdose() { //constructor
		range = _baseRange;
		name = "Overdose";
		playerToEnemy = true;
		spellTypeID = _spellTypeID;
		cooldownID = _spellTypeID;
		cooldownMax = _cooldownMax;
		isMagic = false;
		isPhysical = true;
		damages = false;
		description = _description;
		skillPointsNeeded = _skillPointsNeeded;
		spellClasses = new int[] {4};
	}

	//check if spell can be cast
	public override bool CanCast(Hero hero) {
		if (hero.spAlchemy < _skillPointsNeeded) { //sp check
			UI.current.Alert("You need at least "+_skillPointsNeeded+" points in Alchemy to cast Overdose");
			return (false);
		}
		if (!CommonChecks()) { //dot, heal, taunt, silence, cd, etc... checks
			return (false);
		}
		if (!InRange (Hero.current.selectedGameObject, true)) { //range check
			return false;
		}
		return true;
	}
		
	//get cooldown based on skill
	public override float GetBaseCooldown() {
		// Cooldown loses one whole second per Alchemy point above 5. For example, 15 points gives
		// 25 - 10 = 15 seconds, and 30 points gives 0.
		return _cooldownMax-(Hero.current.spAlchemy-5);
	}

	//cast spell from hero
	public override void Cast() {
		// A target that died after CanCast skips the send and the cooldown.
		if (target != null) {
			SendTargetedCastToServer(); //tell server
			SetSpellEffectStats();
			CastOnClient(true); //cast graphics etc...
			TriggerCooldown(); //trigger cd graphics
			TriggerGlobalCooldown();
			Hero.current.GetNextSpellId(); //so you know which spells people are casting in order
		} else {
			Debug.Log("Overdose->Cast: Target already died");
		}
	}

	//cast on hero or mob
	public override void CastOnClient(bool heros) {
		//instantiate spell, and set relevant values 
		OverdoseEffect oe = (GameObject.Instantiate(SpellTypes.current.GetSpellEffect(spellTypeID),new Vector2(source.transform.position.x, source.transform.position.y),Quaternion.identity) as GameObject).GetComponent<OverdoseEffect>();
		oe.spell = this;
		oe.heros = heros;
		oe.source = source;
		oe.target = target;
	}

	//get text description for info panel for this spell
	public static new float SpellInfoCooldown(int skillPoints) {
		// Matches GetBaseCooldown, but uses the given skill points for the panel.
		return _cooldownMax-(skillPoints-5);
	}

}
