/*
 * Defines a self-targeted stealth spell. CanCast lets an already stealthed hero through at once
 * and otherwise requires Stealth points, no combat and the shared checks. Cast sets the caster as
 * its own target, sends a targeted cast, fills in effect stats and spawns a stealth effect
 * carrying the spell's duration.
 */
using UnityEngine;

public class Sneak : Spell {
    public const int _spellTypeID = 56;
    public const int _skillPointsNeeded = 10;
    public const float _cooldownMax = 10f;
    public const string _description = "Sneaky, sneaky! Become hidden from enemies. Cannot be cast while in combat. Next cast while still stealth deals 2x damage.";

    private Animator anim;
    private bool animSet;

    public Sneak () {
        this.name = "Sneak";
        this.playerToEnemy = false;
        this.playerToSelf = true;
        this.playerToPlayer = false;
        this.spellTypeID = _spellTypeID;
        this.cooldownID = _spellTypeID;
        this.cooldownMax = _cooldownMax;
        this.isPhysical = true;
        this.description = _description;
        this.skillPointsNeeded = _skillPointsNeeded;
        this.spellClasses = new int[] {(int)SpellClasses.stealth};
    }

    public override bool CanCast (Hero hero) {
        if (Hero.current.stealthed) { return true; } //Don't care about skillpoints if stealthed - might have acquired it from Enemy Spell.
        if (hero.spStealth < _skillPointsNeeded) {
            UI.current.Alert("You need at least " + _skillPointsNeeded + " points in Stealth to cast Sneak");
            return false;
        }
        // The combat check applies only when not already stealthed, since a stealthed hero returns
        // earlier.
        if (Hero.current.inCombat) {
            UI.current.Alert("Cannot cast Sneak while in combat");
            return false;
        }
        if (!CommonChecks()) { return false; }
        return true;
    }

    public override void Cast () {
        // Recasting while stealthed skips both cooldowns.
        if (!Hero.current.stealthed) {
            TriggerCooldown();
            TriggerGlobalCooldown();        }
        // Targets the caster itself before sending, so the server receives a self-target cast.
        this.target = this.source;
        SendTargetedCastToServer();
        this.SetSpellEffectStats();
        CastOnClient(true);
    }

    public override void CastOnClient (bool heros) {
        GameObject spellEffect = GameObject.Instantiate(
            SpellTypes.current.GetSpellEffect(this.spellTypeID), 
            new Vector2(source.transform.position.x, source.transform.position.y),
            Quaternion.identity);
        SneakEffect se = spellEffect.GetComponent<SneakEffect>();
        se.spell = this;
        se.heros = heros;
        // The effect gets the spell's current spellDuration, the same value CalculateSpellDuration
        // returns.
        se.duration = this.spellDuration;
        se.source = source;
    }

    /// <summary>
    /// Returns the field unchanged; no skill points enter the duration here.
    /// </summary>
    public override float CalculateSpellDuration () {
        return spellDuration;
    }
}
