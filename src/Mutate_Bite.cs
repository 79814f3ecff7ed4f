/*
 * Defines a melee poison bite. Cast starts both cooldowns and picks a melee target if none is set.
 * It sends a targeted cast to the server only when a target exists and is in range; otherwise it
 * sends an animation-only message. It always sets stats and spawns the local effect. Hit damage is
 * primary weapon damage scaled by Alchemy points, and the poison amount is derived from that value
 * and the weapon's cooldown. The poison lasts a fixed 3 seconds.
 */
using UnityEngine;

public class Mutate_Bite : Spell {

	public const int _spellTypeID = 62;
	public const float _cooldownMax = 2f;
	public const int _skillPointsNeeded = 20;
	public const float _baseRange = 2f;
	public const float _baseDoTDuration = 3;
	public const string _description = "Sink your venomous, razor-sharp teeth into your enemy.\n    Deals primary weapon damage and poisons enemy.";

	public Mutate_Bite() { //constructor
		name = "Bite";

		range = _baseRange;

		playerToEnemy = false;
		playerToSelf = true;
		playerToPlayer = false;

		spellTypeID = _spellTypeID;
		cooldownID = _spellTypeID;
		cooldownMax = _cooldownMax;
		isMagic = false;
		isPhysical = true;
		isWeaponSkill = false;

		damages = false;
		heals = false;
		dotPhysical = true;

		description = _description;

		skillPointsNeeded = _skillPointsNeeded;

		spellClasses = new int[] {4};
	}

	//check if spell can be cast
	public override bool CanCast(Hero hero) {
		if (hero.spAlchemy < _skillPointsNeeded) { //sp check
			UI.current.Alert("You need at least "+_skillPointsNeeded+" point in Alchemy to cast Mutate Bite");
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

		// MeleeSelect may fill target. If target is still null afterwards, the else branch below
		// sends only the animation.
		if (target == null) { //no target
			MeleeSelect();
		}

		if (target != null) { //DoT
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
		// Stats and the local effect run in every branch, whether or not a hit was sent to the
		// server.
		SetSpellEffectStats();
		CastOnClient(true);
	}

	//cast on hero or mob
	public override void CastOnClient(bool heros) {
		//instantiate spell, and set relevant values 
		Mutate_BiteEffect mte = (GameObject.Instantiate(SpellTypes.current.GetSpellEffect(spellTypeID),new Vector2(source.transform.position.x, source.transform.position.y),Quaternion.identity) as GameObject).GetComponent<Mutate_BiteEffect>();
		mte.spell = this;
		mte.heros = heros;
		mte.source = source;
		mte.target = target;
	}

	//gets base damage dealt by spell
	public override float CalculateDamage() {
		Item i = Hero.current.primaryWeapon;
		// With no primary weapon, the bite deals 0.
		if (i != null)
			return Mathf.Floor(i.damage * (1f+Hero.current.spAlchemy*_dmgHealPerSP));
		else
			return 0f;
	}

	//calculate total dot dealt by spell
	public override float CalculateDoT() {
		Item i = Hero.current.primaryWeapon;
		// The scaled damage is floored, divided by the weapon cooldown and then by 3, and floored
		// again. For example, a scaled damage of 30 with a cooldown of 2 gives 30/2/3 = 5. With no
		// primary weapon, the result is 0.
		if (i != null)
			return Mathf.Floor(Mathf.Floor(i.damage * (1f+Hero.current.spAlchemy*_dmgHealPerSP))/i.cooldown/3f);
		else
			return 0f;
	}

	//get base dot time of spell
	public override float CalculateDoTDuration() {
		// The poison lasts a fixed 3 seconds regardless of skill points.
		return _baseDoTDuration;
	}
}
