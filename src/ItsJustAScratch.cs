/*
 * A Charisma-gated rallying cry that needs 5 points. Cast starts the cooldowns, targets
 * Hero.current and informs the server. It then stores a duration scaled by the hero's
 * rallyingCryIncrease on the hero as total and remaining time. The effect object itself is spawned
 * with duration 0, so the buff's timing is carried by the hero fields.
 */
using UnityEngine;

public class ItsJustAScratch : Spell {

	public const int _spellTypeID = 47;
	public const float _cooldownMax = 60f;
	public const int _skillPointsNeeded = 5;
	public const float _baseSpellDuration = 10f;
	public const float _baseAoERange = 15f;
	public const string _description = "Rallying Cry: Implore your team to push through the pain, reducing damage received after armor by 10% for self & allies within 15 meters.";

	public ItsJustAScratch () {
		name = "It's Just a Scratch!";
		playerToSelf = true;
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
		skillPointsNeeded = _skillPointsNeeded;
		aoeRange = _baseAoERange;
		spellClasses = new int[] {11};
		
	}

	public override bool CanCast (Hero hero) {
        if (hero.spCharisma < _skillPointsNeeded)
        {
            UI.current.Alert("You need at least " + _skillPointsNeeded.ToString() + " points in Charisma to cast " + name);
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

		target = Hero.current.gameObject;
		SendTargetedCastToServer ();
		SetSpellEffectStats ();
		// The remaining time copies the computed duration, so the hero's countdown starts full.
		Hero.current.itsJustAScratchDuration = CalculateSpellDuration ();
        Hero.current.itsJustAScratchRemaining = Hero.current.itsJustAScratchDuration;
        CastOnClient (true);
	}

	public override void CastOnClient (bool heros) {
		GameObject effect = GameObject.Instantiate(SpellTypes.current.GetSpellEffect (this.spellTypeID), (Vector2)source.transform.position, Quaternion.identity);
		ItsJustAScratchEffect _spell = effect.GetComponent<ItsJustAScratchEffect> ();
		_spell.spell = this;
		_spell.heros = heros;
		_spell.duration = 0;
		_spell.source = this.source;
	}

	public override float CalculateSpellDuration() {
        // For example, a base of 10 seconds with rallyingCryIncrease 0.25 gives floor(12.5) = 12
        // seconds; with an increase of 0 it stays at 10.
        return Mathf.Floor (spellDuration * (1f + (float)Hero.current.rallyingCryIncrease));
	}
	public static float SpellInfoDuration(int skillPoints) {
		// This version scales by _rcPerCharisma times the supplied points instead of by the hero's
		// current increase, so it can be computed for any point count.
		return Mathf.Floor(_baseSpellDuration * (1f + (float)(_rcPerCharisma * skillPoints)));
	}

}
