/*
 * Self-buff whose length depends on the Tactical Advantage held at cast time. CanCast requires 5
 * Close Combat, 5 Healing and at least 1 TA. Cast records the TA count, starts cooldowns, targets
 * the caster, notifies the server and sets effect stats. It then copies spellDuration into the
 * hero's dodgeABulletDuration and dodgeABulletRemaining. The client effect gets only the spell,
 * the hero flag and the source, so the timing is held in those hero fields.
 */
using UnityEngine;

public class DodgeABullet : Spell {
    // DodgeABullet: Close Combat + Healing
    // Spell Type ID: 221
    // Eligible for hotbar
    // Cooldown: 30s

    public const int _spellTypeID = 221;
    public const float _cooldownMax = 30;
    public const int _closeCombatPointsNeeded = 5;
    public const int _healingPointsNeeded = 5;
    public const float _baseSpellDuration = 5;
    public const int _minTA = 1;
    public const string _description = 
        "Oops, you missed! While Dodge a Bullet active, whenever a spell is dodged player is healed for 10% of max HP." +
        "\n\tConsumes all TA, lasts for 5s for each TA consumes." +
        "\n\tRequires at least 1 TA to cast.";

    /// <summary>
    /// TA count captured at the start of Cast; it stays 0 until the first cast, so
    /// CalculateSpellDuration returns 0 before then.
    /// </summary>
    private int taAtCast;

    public DodgeABullet() {
        name = "Dodge a Bullet";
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
        spellClasses = new int[]{
            (int)SpellClasses.closeCombat,
            (int)SpellClasses.healing
        };
    }

    public override bool CanCast(Hero hero) {
        // Both skills must reach 5, since either one below 5 fails the check; the alert shows only
        // the Close Combat number, which equals the Healing one.
        if (hero.spCloseCombat < _closeCombatPointsNeeded || hero.spHealing < _healingPointsNeeded) {
            UI.current.Alert("You need at least " + _closeCombatPointsNeeded.ToString() + " points in Close Combat and Healing to cast " + name);
            return false;
        }

        if (hero.tacticalAdvantages < _minTA) {
            UI.current.Alert("You need at least " + _minTA.ToString() + " Tactical Advantage to cast " + name);
            return false;
        }

        if (!CommonChecks()) {
            return false;
        }
        return true;
    }

    public override float CalculateSpellDuration() {
        // Five seconds per TA held at cast, so for example 3 TA gives 5 × 3 = 15.
        return spellDuration * (taAtCast);
    }

    public override void Cast() {
        // Captured before every other step of the cast, so the duration reflects the TA held at
        // the moment of casting.
        taAtCast = Hero.current.tacticalAdvantages;
        TriggerCooldown();
        TriggerGlobalCooldown();
        target = source;
        SendTargetedCastToServer();
        SetSpellEffectStats();
        Debug.LogError("DodgeABullet.Cast: Setting duration/remaining to: " + spellDuration.ToString());
        Hero.current.dodgeABulletDuration = spellDuration;
        Hero.current.dodgeABulletRemaining = spellDuration;
        CastOnClient(true);
    }

    public override void CastOnClient(bool heros) {
        DodgeABulletEffect effect = GameObject.Instantiate(
            SpellTypes.current.GetSpellEffect(spellTypeID),
            new Vector2(source.transform.position.x, source.transform.position.y),
            Quaternion.identity
        ).GetComponent<DodgeABulletEffect>();
        effect.spell = this;
        effect.heros = heros;
        effect.source = source;
    }
}
