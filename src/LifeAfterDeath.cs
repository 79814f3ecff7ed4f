/*
 * A self-cast Healing and Dark Magic buff that needs 5 points in each and lasts 900 seconds. Cast
 * starts the cooldowns, targets the caster, informs the server and sets the hero's Life After
 * Death total and remaining time. It then zeroes the remaining time of Revenge, Dark Purpose and
 * Shield of Light, and spawns a LifeAfterDeathEffect with the same duration. The dread, respawn
 * and healing rules in the description are not computed in this class.
 */
using UnityEngine;

public class LifeAfterDeath : Spell {

	public const int _spellTypeID = 242;
	public const float _cooldownMax = 5f;
	public const int _healingPointsNeeded = 5;
	public const int _darkMagicPointsNeed = 5;
	public const float _baseSpellDuration = 900f;
	public const string _description = "You can return life to the flesh of the dead.\n\tWhen an enemy reaches 100% dread and Life After Death is active, an inner demon of the target manifests, " +
		"attacking the target and giving HP to the caster.\n\tWhile active, enemies that die within 10m of caster return 10% of their max HP to surrounding allies and respawn as a summoned demon.  Healing received reduced by 25%.";

    private Animator anim;
    private bool animSet = false;

    public LifeAfterDeath () {
		name = "Life After Death";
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
		spellDuration = _baseSpellDuration;
		spellClasses = new int[] {9, 8};

	}

	/// <summary>
	/// Either skill below 5 fails the check. The alert quotes _healingPointsNeeded for both skills,
	/// which matches because both requirements are 5.
	/// </summary>
	public override bool CanCast (Hero hero) {
        if (hero.spHealing < _healingPointsNeeded || hero.spDarkMagic < _darkMagicPointsNeed)
        {
            UI.current.Alert("You need at least " + _healingPointsNeeded + " points in Healing and Dark Magic to cast " + name);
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

		target = source;
		SendTargetedCastToServer ();
		SetSpellEffectStats ();
		// The remaining time is copied from the total just written, so the countdown starts full
		// at 900 seconds.
		Hero.current.lifeAfterDeathDuration = spellDuration;
		Hero.current.lifeAfterDeathRemaining = Hero.current.lifeAfterDeathDuration;
        // These three hero timers are set to 0 on every cast, so starting Life After Death leaves
        // none of them with time remaining.
        Hero.current.revengeRemaining = 0;
        Hero.current.darkPurposeRemaining = 0;
        Hero.current.shieldOfLightRemaining = 0;
        CastOnClient (true);

	}

	public override void CastOnClient (bool heros) {
		GameObject effect = GameObject.Instantiate(SpellTypes.current.GetSpellEffect(this.spellTypeID), (Vector2)source.transform.position, Quaternion.identity);
		LifeAfterDeathEffect _spell = effect.GetComponent<LifeAfterDeathEffect> ();
		_spell.spell = this;
		_spell.heros = heros;
		// The effect receives the same 900 seconds, so its duration matches the hero's timer.
		_spell.duration = spellDuration;
		_spell.source = this.source;
	}

}
