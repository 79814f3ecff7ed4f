using UnityEngine;
using System;

/*
    Eligible for hotbar
    Heroic Spell
    Disappear Details
        Spell Type ID: 57
        Requires 20 points in Stealth
        Removes all impact.
        Cooldown: 1 minute
        Unit Effects:
            Ofensive Effects:
                Self:
                    Removes all Impact from all enemies and npcs on Player.
                    Removes player from combat.
                    Player becomes undetectable.
                    Effects last 5s from cast or when player attacks directly.
*/
public class Disappear : Spell
{
    public const int _spellTypeID = 57;
    public const int _skillPointsNeeded = 20;
    public const float _cooldownMax = 60;
    public const string _description =
        "I'm out! Disappear befeore your enemies very eyes. " +
        "Removes all impact and remove player from combat. " +
        "Undetectable for the next 5 seconds. " +
        "Next cast while still stealth deals 2x damage.";

    private Animator anim;

    private bool animSet;

    public Disappear()
    {
        name = "Disappear";
        playerToEnemy = false;
        playerToSelf = true;
        playerToPlayer = false;
        spellTypeID = _spellTypeID;
        cooldownID = _spellTypeID;
        cooldownMax = _cooldownMax;
        isPhysical = true;
        description = _description;
        skillPointsNeeded = _skillPointsNeeded;
        spellClasses = new int[] {
            (int)SpellClasses.stealth
        };
    }

    /// <summary>
    /// While already stealthed, the cast is always allowed, skipping the skill and common checks.
    /// This allows the recast the description mentions.
    /// </summary>
    public override bool CanCast(Hero hero) {
        if(Hero.current.stealthed) {
            return true;
        }

        if (hero.spStealth < _skillPointsNeeded) {
            UI.current.Alert("You need at least 20 points in Stealth to cast Disappear");
            return false;
        }

        if (!CommonChecks()) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// A recast while stealthed triggers no cooldown, so only the first cast starts the 60 s timer.
    /// </summary>
    public override void Cast() {
        if (!Hero.current.stealthed) {
            TriggerCooldown();
            TriggerGlobalCooldown();
        }
        target = source;
        SendTargetedCastToServer();
        SetSpellEffectStats();
        CastOnClient(true);
    }

    public override void CastOnClient(bool heros) {
        DisappearEffect effect = GameObject.Instantiate(
            SpellTypes.current.GetSpellEffect(spellTypeID),
            new Vector2(source.transform.position.x, source.transform.position.y),
            Quaternion.identity
        ).GetComponent<DisappearEffect>();
        effect.spell = this;
        effect.heros = heros;
        effect.duration = spellDuration;
        effect.source = source;
    }

    /// <summary>
    /// Duration stays at whatever spellDuration holds. The constructor sets none, so it keeps the
    /// base class default.
    /// </summary>
    public override float CalculateSpellDuration() {
        return spellDuration;
    }
}
