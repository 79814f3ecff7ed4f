/*
 * Defines a melee strike for double primary weapon damage. CanCast checks only Alchemy points and
 * the shared checks; the spellWeapons list of six IDs is not read there. Cast follows the same
 * route as the bite. It triggers both cooldowns, picks a melee target if none is set, and sends a
 * targeted cast only for an in-range target, otherwise an animation-only message. It then sets
 * stats and spawns the effect carrying source and target.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mutate_Claw : Spell {

	public const int _spellTypeID = 61;
	public const float _cooldownMax = 180f;
	public const int _skillPointsNeeded = 20;
	public const float _primaryWeaponDamageMod = 2f;
	public const float _baseRange = 2f;
	public const string _description = "The mutation has embedded your weapons into your body. \n    You strike your enemies with 200% primary weapon damage.";

	public Mutate_Claw() { //constructor
		name = "Claw";

		range = _baseRange;

		playerToEnemy = false;
		playerToSelf = true;
		playerToPlayer = false;

		spellTypeID = _spellTypeID;
		cooldownID = _spellTypeID;
		cooldownMax = _cooldownMax;
		isMagic = false;
		isPhysical = true;
		isWeaponSkill = true;

		damages = false;
		heals = false;

		description = _description;

		skillPointsNeeded = _skillPointsNeeded;

		spellClasses = new int[] {4};
		// The list holds six weapon type IDs. In this class it is only assigned, never read.
		spellWeapons = new List<int>{14, 12, 13, 16, 17, 15};
	}

	//check if spell can be cast
	public override bool CanCast(Hero hero) {
		if (hero.spAlchemy < _skillPointsNeeded) { //sp check
			UI.current.Alert("You need at least "+_skillPointsNeeded+" point in Alchemy to cast Mutate Claw");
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

		// MeleeSelect may leave target null, in which case only the animation is sent to the
		// server.
		if (target == null) { //no target
			MeleeSelect();
		}

		if (target != null) {
			// An out-of-range target still gets the local effect, but the server receives only the
			// animation.
			if (InRange (target, true)) {
				SendTargetedCastToServer ();
			} else {
				SendAnimationOnlyToServer ();
			}
		} else {
			SendAnimationOnlyToServer ();
		}
		// Stats and the local effect run on every path, including when no target was found.
		SetSpellEffectStats();
		CastOnClient(true);
	}
		
	//cast on hero or mob
	public override void CastOnClient(bool heros) {
		//instantiate spell, and set relevant values 
		Mutate_ClawEffect mce = (GameObject.Instantiate(SpellTypes.current.GetSpellEffect(spellTypeID),new Vector2(source.transform.position.x, source.transform.position.y),Quaternion.identity) as GameObject).GetComponent<Mutate_ClawEffect>();
		mce.spell = this;
		mce.heros = heros;
		mce.source = source;
		mce.target = target;
	}

	//gets base damage dealt by spell
	public override float CalculateDamage() {
		Item i = Hero.current.primaryWeapon;
		if (i != null)
			return Mathf.Floor(i.damage * _primaryWeaponDamageMod * (1f+Hero.current.spAlchemy*_dmgHealPerSP));
		else
			return 0f;
	}
}
