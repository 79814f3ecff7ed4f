/*
 * A self-cast fire spell that needs at least 20 Fire skill points to cast. Cast starts the
 * cooldowns, targets the caster, notifies the server and spawns a HotterThanHotEffect at the
 * caster's position. CanCast gates the cast and Cast runs it. CastOnClient builds the visual
 * effect and hands it the spell, the side flag, the duration and the source.
 */
using UnityEngine;

public class HotterThanHot : Spell {

	public const int _spellTypeID = 30;
	public const float _cooldownMax = 90f;
	public const int _skillPointsNeeded = 20;
	public const float _baseSpellDuration = 10f;
	
	public const string _description = "Surround yourself in the essence of fire to increase all fire damage by 100%";

    private Animator anim;
    private bool animSet = false;

    public HotterThanHot () {
		name = "Hotter Than Hot";
		playerToEnemy = false;
		playerToSelf = true;
		playerToPlayer = false;
		spellTypeID = _spellTypeID;
		cooldownID = _spellTypeID;
		cooldownMax = _cooldownMax;
		meleeSelects = true;
		isMagic = true;
		isPhysical = false;
		isWeaponSkill = false;
		damages = true;
		heals = true;
		description = _description;
		skillPointsNeeded = _skillPointsNeeded;
		spellDuration = _baseSpellDuration;
		spellClasses = new int[] {5};

	}

	/// <summary>
	/// The Fire check runs first and returns early, so CommonChecks is never reached when points
	/// are short.
	/// </summary>
	public override bool CanCast (Hero hero) {
        if (hero.spFire < _skillPointsNeeded)
        {
            UI.current.Alert("You need at least " + _skillPointsNeeded.ToString() + " points in Fire to cast Hotter Than Hot");
            return false;
        }
		if (!CommonChecks()) {
			return false;
		}
		return true;
	}

    public override void Cast () {
		TriggerCooldown();
		TriggerGlobalCooldown ();

		// The target is set to the caster before the server call and the client effect.
		target = source;
		SendTargetedCastToServer ();
		SetSpellEffectStats ();
		CastOnClient (true);

	}

	public override void CastOnClient (bool heros) {
		GameObject effect = GameObject.Instantiate(SpellTypes.current.GetSpellEffect (this.spellTypeID), (Vector2)source.transform.position, Quaternion.identity);
		HotterThanHotEffect _spell = effect.GetComponent<HotterThanHotEffect> ();
		_spell.spell = this;
		_spell.heros = heros;
		_spell.duration = this.spellDuration;
		_spell.source = this.source;
	}

	/// <summary>
	/// Returns the stored duration unchanged, which is 10 seconds from the constructor, with no
	/// skill scaling.
	/// </summary>
	public override float CalculateSpellDuration() {
		return this.spellDuration;
	}

}
