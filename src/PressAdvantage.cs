/*
 * Defines a self-cast Close Combat ability that needs at least one point of Tactical Advantage and
 * starts a timed buff on the current hero. CanCast checks for 20 Close Combat points, the TA
 * minimum and the shared checks. Cast spends the cooldowns, targets the caster and notifies the
 * server. It then writes the buff's total and remaining time onto the hero and spawns the local
 * effect.
 */
using UnityEngine;

public class PressAdvantage : Spell {
    public const int _spellTypeID = 15;
    public const float _cooldownMax = 5f;
    public const int _skillPointsNeeded = 20;
    public const float _baseSpellDuration = 15f;
    public const int _minTA = 1;

    public const string _description = "Press your Tactical Advantage.\n\tConsumes all points of TA. For each point consumed, damage of the next physical attack within 15 seconds is increased by 100%.\n\tGenerates 2 points of TA.\n\tRequires at least one point of TA.";

    public PressAdvantage() {
        name = "Press Advantage";
        playerToEnemy = false;
        playerToSelf = true;
        playerToPlayer = false;
        spellTypeID = _spellTypeID;
        cooldownID = _spellTypeID;
        cooldownMax = _cooldownMax;
        isPhysical = true;
        damages = false;
        heals = false;
        description = _description;
        skillPointsNeeded = _skillPointsNeeded;
        spellDuration = _baseSpellDuration;
        isWeaponSkill = false;
        spellClasses = new int[] { (int)SpellClasses.closeCombat };
    }

    public override bool CanCast(Hero hero) {
        if (hero.spCloseCombat < _skillPointsNeeded) { UI.current.Alert("You need at least 20 points in Close Combat to cast Press Advantage"); return false; }
        // TA is only checked here, not spent; the hero must hold at least _minTA of it.
        if (hero.tacticalAdvantages < _minTA) { UI.current.Alert("You need at least " + _minTA.ToString() + " Tactical Advantage to cast " + name); return false; }
        if (!CommonChecks()) { return false; }
        return true;
    }

    public override void Cast() {
        TriggerCooldown();
        TriggerGlobalCooldown();
        // The caster is its own target, so the targeted server message refers to the caster.
        target = source;
        SendTargetedCastToServer();
        SetSpellEffectStats();
        // Both the total and the remaining time start at spellDuration, which is 15 s from the
        // constructor.
        Hero.current.pressAdvantageDuration = spellDuration;
        Hero.current.pressAdvantageRemaining = spellDuration;
        CastOnClient(true);
    }

    public override void CastOnClient(bool heros) {
        PressAdvantageEffect spellEffect = GameObject.Instantiate(SpellTypes.current.GetSpellEffect(spellTypeID), new Vector2(source.transform.position.x, source.transform.position.y), Quaternion.identity).GetComponent<PressAdvantageEffect>();
        spellEffect.spell = this;
        spellEffect.heros = heros;
        spellEffect.source = source;
    }

    /// <summary>
    /// Returns the stored duration unchanged, with no skill scaling.
    /// </summary>
    public override float CalculateSpellDuration() {
        return spellDuration;
    }
}
