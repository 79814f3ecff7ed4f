/*
 * Defines a self-cast spell that needs points in both Dark Magic and Fire. After the skill check
 * and the shared checks pass, Cast starts both cooldowns, sets the target to the caster, notifies
 * the server, sets effect stats and spawns the effect at the caster. Only source is handed to the
 * effect, not target.
 */
using UnityEngine;

public class MinionsAblaze : Spell {

	public const int _spellTypeID = 237;
	public const float _cooldownMax = 30f;
	public const int _darkMagicPointsNeeded = 5;
	public const int _firePointsNeeded = 5;
	public const string _description = "Some men just want to watch the world burn. Ignites all summoned minions, burning them for 25dps for 10s. While burning, minions cast 50 dps AoE burn every 3s seconds.";

	public MinionsAblaze() { //constructor
		name = "Minions Ablaze";

		playerToEnemy = false;
		playerToSelf = true;
		playerToPlayer = false;

		spellTypeID = _spellTypeID;
		cooldownID = _spellTypeID;
		cooldownMax = _cooldownMax;
		isMagic = false;
		isPhysical = false;
		isWeaponSkill = false;

		damages = false;
		heals = false;

		description = _description;

		spellClasses = new int[] {5,8};
	}

	//check if spell can be cast
	public override bool CanCast(Hero hero) {
		// Either skill below its threshold fails the check, so both must meet their minimum.
		if (hero.spDarkMagic < _darkMagicPointsNeeded || hero.spFire < _firePointsNeeded) { //sp check
			UI.current.Alert("You need at least "+_darkMagicPointsNeeded+" points in Fire and Dark Magic to cast " + name);
			return (false);
		}
		if (!CommonChecks()) {
			return (false);
		}
		return true;
	}

	//cast spell from hero
	public override void Cast() {
		TriggerCooldown ();
		TriggerGlobalCooldown ();

		// The target is set to the caster, so the targeted server message refers to the caster.
		target = source;

		SendTargetedCastToServer();
		SetSpellEffectStats();
		CastOnClient(true);
	}

	//cast on hero or mob
	public override void CastOnClient(bool heros) {
		//instantiate spell, and set relevant values 
		MinionsAblazeEffect mae = (GameObject.Instantiate(SpellTypes.current.GetSpellEffect(spellTypeID),new Vector2(source.transform.position.x, source.transform.position.y),Quaternion.identity) as GameObject).GetComponent<MinionsAblazeEffect>();
		// The effect receives this spell, the side flag and the caster, but no target.
		mae.spell = this;
		mae.heros = heros;
		mae.source = source;
	}

}
