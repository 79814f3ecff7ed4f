/*
 * A self-cast Alchemy and Dark Magic spell that needs 5 points in each. Cast starts the cooldowns,
 * targets the caster and informs the server. It then stores the 30-second duration on Hero.current
 * as total and remaining time and spawns an InfectedMinionsEffect at the caster. The summon health
 * and poison rules in the description are not computed in this class.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfectedMinions : Spell {

	public const int _spellTypeID = 233;
	public const float _cooldownMax = 10f;
	public const int _alchemyPointsNeeded = 5;
	public const int _darkMagicPointsNeeded = 5;
	public const float _spellDuration = 30f;
	public const string _description = "I don't feel so well.\n\tSummons spawn at 1/2 health but deal poison damage when attacking.";

	public InfectedMinions () {
		name = "Infected Minions";
		playerToEnemy = false;
		playerToSelf = true;
		playerToPlayer = false;
		spellTypeID = _spellTypeID;
		cooldownID = _spellTypeID;
		cooldownMax = _cooldownMax;
		spellDuration = _spellDuration;
		isMagic = false;
		isPhysical = false;
		isWeaponSkill = false;
		damages = false;
		heals = false;
		description = _description;
		spellClasses = new int[] {4, 8};
		
	}

	/// <summary>
	/// Either skill below 5 fails the check. The alert prints _alchemyPointsNeeded for both skills,
	/// which matches because both requirements are 5.
	/// </summary>
	public override bool CanCast (Hero hero) {
        if (hero.spAlchemy < _alchemyPointsNeeded || hero.spDarkMagic < _darkMagicPointsNeeded)
        {
            UI.current.Alert("You need at least " + _alchemyPointsNeeded + " points in Alchemy and Dark Magic to cast " + name);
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
		// Both hero fields get the same 30 seconds, so the remaining timer starts equal to the
		// total.
		Hero.current.infectedMinionsDuration = spellDuration;
		Hero.current.infectedMinionsRemaining = spellDuration;
		CastOnClient (true);
	}

	public override void CastOnClient (bool heros) {
		GameObject effect = GameObject.Instantiate(SpellTypes.current.GetSpellEffect (this.spellTypeID), (Vector2)source.transform.position, Quaternion.identity);
		InfectedMinionsEffect _spell = effect.GetComponent<InfectedMinionsEffect> ();
		_spell.spell = this;
		_spell.heros = heros;
		_spell.source = this.source;
	}

}
