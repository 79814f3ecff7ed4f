/*
 * A self-heal that needs 1 Healing point. Cast starts the cooldowns, targets the caster, informs
 * the server and spawns an InnerSurgeEffect with a 1-second duration. CalculateHeal scales the
 * base heal of 100 by the hero's Healing points at the shared _dmgHealPerSP rate. SpellInfoHeal
 * gives the same figure for any supplied point count.
 */
using UnityEngine;

public class InnerSurge : Spell {

	public const int _spellTypeID = 41;
	public const float _cooldownMax = 10f;
	public const int _skillPointsNeeded = 1;
	public const float _baseHeal = 100f;
	public const string _description = "Use your mastery of magic to restore health to yourself.";

	public InnerSurge () {
		name = "Inner Surge";
		playerToSelf = true;
		spellTypeID = _spellTypeID;
		cooldownID = _spellTypeID;
		cooldownMax = _cooldownMax;
		isMagic = true;
		isPhysical = false;
		isWeaponSkill = false;
		damages = false;
		heals = true;
		description = _description;
		skillPointsNeeded = _skillPointsNeeded;
		heal = _baseHeal;
		spellClasses = new int[] {9};
		
	}

	public override bool CanCast (Hero hero) {
        if (hero.spHealing < _skillPointsNeeded)
        {
            UI.current.Alert("You need at least " + _skillPointsNeeded.ToString() + " point in Healing to cast Inner Surge");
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
		CastOnClient (true);
	}

	public override void CastOnClient (bool heros) {
		GameObject effect = GameObject.Instantiate (SpellTypes.current.GetSpellEffect (this.spellTypeID), (Vector2)source.transform.position, Quaternion.identity);
		InnerSurgeEffect _spell = effect.GetComponent<InnerSurgeEffect> ();
		_spell.spell = this;
		_spell.heros = heros;
		_spell.duration = 1;
		_spell.source = this.source;
	}

	public override float CalculateHeal() {
        // Multiplies the heal field in place and stores the result back, so the returned value is
        // also what the instance keeps. With 0 Healing points the factor is 1 and 100 stays 100.
        heal = heal * (1 + Hero.current.spHealing * _dmgHealPerSP);
        // Rounds down to a whole number, so 112.7 becomes 112.
        heal = Mathf.Floor(heal);
		return heal;
	}

	public static float SpellInfoHeal(int skillPoints) {
		// Uses the same formula from the constant base and a supplied point count, leaving the
		// instance's heal untouched.
		return Mathf.Floor (((1 + (_dmgHealPerSP * skillPoints)) * _baseHeal));
	}
}
