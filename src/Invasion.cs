/*
 * A ground-targeted Dark Magic area spell that needs 15 points and has a range of 15. CanCast
 * falls back to the caster's own GameObject when no target is set and checks the range to it. Cast
 * sends an area cast at the target's position, records that position in castToX and castToY, and
 * spawns the InvasionEffect there with the 5-second duration. Duration and area are fixed, because
 * CalculateSpellDuration, CalculateAoERange and SpellInfoDuration all return constants.
 */
using UnityEngine;
using UnityEngine.UI;

public class Invasion : Spell {

	public const int _spellTypeID = 55;
	public const float _baseRange = 15f;
	public const float _cooldownMax = 15f;
	public const int _skillPointsNeeded = 15;
	public const float _baseSpellDuration = 5f;
	public const float _baseAoERange = 4;
	public const float _percentSpellDurationIncreasePerSkill = 0.1f;
	
	public const string _description = "The invasion has begun." +
		"\n\tSummons 2 demons from the dark depths every second for 5 seconds to attack your foes. " +
		"All enemies within 4m of the summon area suffer 20 dread.";
	
	public Invasion () {
		name = "Invasion";
		range = _baseRange;
		spellTypeID = _spellTypeID;
		cooldownID = _spellTypeID;
		cooldownMax = _cooldownMax;
		isMagic = true;
		isPhysical = false;
		dotMagic = true;
		damages = true;
		heals = false;
		description = _description;
		skillPointsNeeded = _skillPointsNeeded;
		aoeRange = _baseAoERange;
		spellDuration = _baseSpellDuration;
		spellClasses = new int[] {8};
		
	}
	
	public override bool CanCast (Hero hero) {
        if (hero.spDarkMagic < _skillPointsNeeded)
        {
            UI.current.Alert("You need at least " + _skillPointsNeeded.ToString() + " points in Dark Magic to cast Invasion");
			return false;
		}
		// ReferenceEquals detects only a true C# null, so a destroyed GameObject that is still
		// referenced is not replaced here. With no target at all, the spell lands on the caster.
		if (ReferenceEquals(target, null)) {
			target = Hero.current.gameObject;
		}
		if (!CommonChecks ()) {
			return false;
		}
		if (!InRange(target, true)) { 
			return false;
		}
		return true;
	}
	
	public override void Cast () {
		TriggerCooldown();
		TriggerGlobalCooldown ();
		
		// The position is copied into castToX and castToY before CastOnClient, which places the
		// effect from those fields rather than from target.
		SendAoEAtCoordsToServer (target.transform.position);
		castToX = target.transform.position.x;
		castToY = target.transform.position.y;
		
		SetSpellEffectStats ();
		CastOnClient (true);
	}

	public override float CalculateSpellDuration() {
		return this.spellDuration;
	}

	public override float CalculateAoERange() {
		return _baseAoERange;
	}
	
	public static float SpellInfoDuration(int skillPoints) {
		return _baseSpellDuration;
	}

	public override void CastOnClient (bool heros) {
		GameObject effect = GameObject.Instantiate(SpellTypes.current.GetSpellEffect (this.spellTypeID), (Vector2)new Vector2(castToX, castToY), Quaternion.identity);
		InvasionEffect _spell = effect.GetComponent<InvasionEffect> ();
		_spell.spell = this;
		_spell.heros = heros;
		_spell.duration = spellDuration;

		// aoeRange divided by itself is 1 for any nonzero range, so _change is 0, the scale is
		// left unchanged and the log reports 100%.
		float _change = aoeRange / aoeRange;
		_change--;
		Debug.Log ("Invasion.CastOnClient: InstantAtCaster size scaled by " + ((1f + _change) * 100f).ToString() + "%");
		effect.transform.localScale += new Vector3 (_change, _change, 0);
	}
}
