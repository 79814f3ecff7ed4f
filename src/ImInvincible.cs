/*
 * A self-cast buff that needs 5 Shield points, 5 Charisma points and an equipped weapon of type
 * 20, which the alert calls a shield. Cast starts the cooldowns, targets the caster and informs
 * the server. It then records the 120-second duration on Hero.current as both total and remaining
 * time and spawns an ImInvincibleEffect at the caster. The ally buff in the description is not
 * computed in this class; this class only starts the effect and the hero's timers.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ImInvincible : Spell {

	public const int _spellTypeID = 216;
	public const float _cooldownMax = 10f;
	public const int _shieldPointsNeeded = 5;
	public const int _charismaPointsNeeded = 5;
	public const float _baseSpellDuration = 120f;
	public const string _description = "I'm invincible! While active, whenever a spell is blocked, all allies within 10m have max HP and damage dealt increased by 10% for 5 seconds. " +
		"\n\tRequires shield eqipped.";

	public ImInvincible () {
		name = "I'm Invincible!";
		playerToEnemy = false;
		playerToSelf = true;
		playerToPlayer = false;
		spellTypeID = _spellTypeID;
		cooldownID = _spellTypeID;
		cooldownMax = _cooldownMax;
		spellDuration = _baseSpellDuration;
		isMagic = false;
		isPhysical = false;
		isWeaponSkill = false;
		damages = false;
		heals = false;
		description = _description;
		spellClasses = new int[] {1, 11};
		
	}

	/// <summary>
	/// Checks run in order: skill points, weapon type, then CommonChecks. The first failure returns
	/// false, and the first two raise an alert here.
	/// </summary>
	public override bool CanCast (Hero hero) {
        if (hero.spShield < _shieldPointsNeeded || hero.spCharisma < _charismaPointsNeeded)
        {
            UI.current.Alert("You need at least 5 points in Shields and Charisma to cast " + name);
			return false;
		}
		// A fresh list holding only weapon type 20 is built on each call and passed to
		// SpellWeaponEquippedAny.
		List<int> spellWeapons = new List<int> ();
		spellWeapons.Add (20);
		if (!SpellWeaponEquippedAny (spellWeapons)) {
			UI.current.Alert ("Equipped shield required to cast " + name);
			return false;
		}
		if (!CommonChecks ()) {
			return false;
		}
		return true;
	}

	public override void Cast () {
		TriggerCooldown();
		TriggerGlobalCooldown ();

		target = source;
		SendTargetedCastToServer ();
		SetSpellEffectStats ();
		// Duration and remaining are both set to spellDuration, so the hero's countdown starts
		// full at 120 seconds.
		Hero.current.imInvincibleDuration = spellDuration;
        Hero.current.imInvincibleRemaining = spellDuration;
        CastOnClient (true);
	}

	/// <summary>
	/// No duration is passed to this effect, unlike HotterThanHot; it gets only the spell, the side
	/// flag and the source.
	/// </summary>
	public override void CastOnClient (bool heros) {
		GameObject effect = GameObject.Instantiate(SpellTypes.current.GetSpellEffect (this.spellTypeID), (Vector2)source.transform.position, Quaternion.identity);
		ImInvincibleEffect _spell = effect.GetComponent<ImInvincibleEffect> ();
		_spell.spell = this;
		_spell.heros = heros;
		_spell.source = this.source;
	}

}
