/*
 * Defines a self-cast physical skill that needs an equipped weapon. CanCast requires Close Combat
 * points, a weapon matching spellWeapons, at least one Tactical Advantage, and the shared checks.
 * Cast starts both cooldowns, retargets to the caster, notifies the server and spawns the effect
 * at the caster, passing it both source and target. Damage sums weapon damage from dagger slots,
 * with a second dagger counted at half weight, then scales the sum by Close Combat points.
 * SpellInfoDamage repeats the same sum for a given number of skill points.
 */
using UnityEngine;
using System.Collections.Generic;

public class Maneuver : Spell {

	public const int _spellTypeID = 14;
	public const float _baseRange = 2f;
	public const int _skillPointsNeeded = 15;
	public const float _secondaryWeight = 0.5f;
	public const float _baseDuration = 0;
	public const float _cooldownMax = 4;
	public const int _minTA = 1;
	public const string _description = "Use your tactica advantage for maximum maneurverability.\n\tIncreases dodge by 4% for each TA spent for 5 seconds.\n\tIf the caster has at least 2 TA, it's replaced by 3 TA";

	public Maneuver() { //constructor
		range = _baseRange;
		name = "Maneuver";

		playerToSelf = true;

		spellTypeID = _spellTypeID;
		cooldownID = _spellTypeID;
		isMagic = false;
		isPhysical = true;
		isWeaponSkill = false;

		damages = false;
		heals = false;

		description = _description;

		skillPointsNeeded = _skillPointsNeeded;

		doTDuration = _baseDuration;
		cooldownMax = _cooldownMax;
		spellClasses = new int[] {2};
		// The only accepted weapon entry is this spell's own type ID value. CanCast tests it
		// through SpellWeaponEquippedAny.
		spellWeapons = new List<int>{_spellTypeID};
	}

	//check if spell can be cast
	public override bool CanCast(Hero hero) {
		if (hero.spCloseCombat < _skillPointsNeeded) {
			UI.current.Alert("You need at least " + _skillPointsNeeded + " points in Close Combat to cast Maneuver");
			return (false);
		}
		if (!SpellWeaponEquippedAny(spellWeapons)) {
			UI.current.Alert ("Equipped dagger required to cast " + name);
			return false;
		}
		// This only tests that the hero has enough Tactical Advantage. No Tactical Advantage is
		// consumed in this class.
		if (hero.tacticalAdvantages < _minTA) {
			UI.current.Alert ("You need at least " + _minTA + " Tactical Advantage to cast " + name);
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

		// The target is set to the caster, so both the server message and the spawned effect point
		// at the caster.
		target = source;

		SendTargetedCastToServer();
		CastOnClient(true);
	}

	//cast on hero or mob
	public override void CastOnClient(bool heros) {
		//instantiate spell, and set relevant values
		ManeuverEffect me = (GameObject.Instantiate(SpellTypes.current.GetSpellEffect(spellTypeID),new Vector2(source.transform.position.x, source.transform.position.y),Quaternion.identity) as GameObject).GetComponent<ManeuverEffect>();
		me.spell = this;
		me.heros = heros;
		me.source = source;
		me.target = target;
	}

	public override float CalculateDamage() {
		// The flag records whether the primary weapon was a dagger. If so, a second dagger counts
		// half. A primary of 10 and a secondary of 8 give 10 + 8*0.5 = 14, while a secondary
		// dagger of 8 alone gives 8.
		bool primaryIsDagger = false;

		// Weapon damage is added onto the damage field itself, and the scaled, floored total is
		// written back to that field.
		if (Hero.current.primaryWeapon != null && Hero.current.primaryWeapon.IsDagger()) {
			damage += Hero.current.primaryWeapon.damage;
			primaryIsDagger = true;
		}
		if (Hero.current.secondaryWeapon != null && Hero.current.secondaryWeapon.IsDagger()) {
			if (primaryIsDagger)
				damage += Hero.current.secondaryWeapon.damage*_secondaryWeight;
			else
				damage += Hero.current.secondaryWeapon.damage;
		}
		// Scaling is applied after both weapons are summed, and only then floored.
		damage *= (1+Hero.current.spCloseCombat*_dmgHealPerSP);
		damage = Mathf.Floor (damage);

		return damage;
	}

	//get text description for info panel for this spell
	public static new float SpellInfoDamage(int skillPoints) {
		// This is the same sum as CalculateDamage, but it uses a local variable, so the damage
		// field is untouched. The skillPoints argument replaces the hero's Close Combat points.
		bool primaryIsDagger = false;
		float dmg = 0f;

		if (Hero.current.primaryWeapon != null && Hero.current.primaryWeapon.IsDagger()) {
			primaryIsDagger = true;
			dmg += Hero.current.primaryWeapon.damage;
		}
		if (Hero.current.secondaryWeapon != null && Hero.current.secondaryWeapon.IsDagger()) {
			if (primaryIsDagger)
				dmg += Hero.current.secondaryWeapon.damage*_secondaryWeight;
			else
				dmg += Hero.current.secondaryWeapon.damage;
		}
		dmg *= (1+skillPoints*_dmgHealPerSP);

		return Mathf.Floor(dmg);
	}
}
