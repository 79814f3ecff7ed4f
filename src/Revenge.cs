/*
 * Defines a self-cast Shield and Dark Magic ability that starts a long timed state on the current
 * hero. CanCast needs 5 points in both skills, an equipped shield and the shared checks. Cast
 * spends the cooldowns, targets the caster, notifies the server and sets the hero's revenge
 * duration and remaining time. It also clears three other timed states and spawns a local effect
 * that carries the same duration.
 */
using UnityEngine;
using System.Collections.Generic;

public class Revenge : Spell {
    public const int _spellTypeID = 215;
    public const float _cooldownMax = 5f;
    public const int _shieldPointsNeeded = 5;
    public const int _darkMagicPointsNeed = 5;
    public const float _baseSpellDuration = 900f;

    public const string _description = "You know of nothing but a thirst for revenge.\n\tWhen an enemy reaches 100% dread and Revenge is active, an inner demon of the target manifests, attacking the target and giving HP to the caster.\n\tWhile active, blocking increases dread in the blocked caster by 100% and all healing dealt by the caster reduced by 75%; received by 25%.\n    Requires shield equipped.";

    private Animator anim;
    private bool animSet;

    public Revenge() {
        name = "Revenge";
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
        spellClasses = new int[] { (int)SpellClasses.shield, (int)SpellClasses.darkMagic };
    }

    public override bool CanCast(Hero hero) {
        if (hero.spShield < _shieldPointsNeeded || hero.spDarkMagic < _darkMagicPointsNeed) { UI.current.Alert("You need at least 5 points in Shields and Dark Magic to cast " + name); return false; }
        List<int> shields = new List<int>() { (int)Item.SubType.shield };
        // The shield list is built here because spellWeapons is never set in this constructor.
        if (!SpellWeaponEquippedAny(shields)) { UI.current.Alert("Equipped shield required to cast " + name); return false; }
        if (!CommonChecks()) { return false; }
        return true;
    }

    public override void Cast() {
        TriggerCooldown();
        TriggerGlobalCooldown();
        target = source;
        SendTargetedCastToServer();
        SetSpellEffectStats();
        // Both the total and the remaining time start at 900 s from the constructor.
        Hero.current.revengeDuration = spellDuration;
        Hero.current.revengeRemaining = spellDuration;
        // Starting Revenge sets the remaining time of Dark Purpose, Life After Death and Shield of
        // Light to zero on the hero.
        Hero.current.darkPurposeRemaining = 0f;
        Hero.current.lifeAfterDeathRemaining = 0f;
        Hero.current.shieldOfLightRemaining = 0f;
        CastOnClient(true);
    }

    public override void CastOnClient(bool heros) {
        RevengeEffect spellEffect = GameObject.Instantiate(SpellTypes.current.GetSpellEffect(spellTypeID), new Vector2(source.transform.position.x, source.transform.position.y), Quaternion.identity).GetComponent<RevengeEffect>();
        spellEffect.spell = this;
        spellEffect.heros = heros;
        // Among the spells here, only this effect is also handed the duration.
        spellEffect.duration = spellDuration;
        spellEffect.source = source;
    }
}
