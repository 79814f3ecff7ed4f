/*
 * Defines a sword strike that deals weighted damage from equipped swords or broadswords, with a
 * cooldown that shortens as Swords points rise. CanCast checks skill, weapon and the shared
 * checks, picks a melee target if none is set, and refuses when the selected object is out of
 * range. Cast then spends the cooldowns, sends a targeted or animation-only cast, sets the effect
 * stats and spawns the local effect. The static SpellInfo methods give cooldown and damage figures
 * for display from a given skill value.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrecisionStrike : Spell {
    public const int _spellTypeID = 2;
    public const float _baseRange = 2f;
    public const float _cooldownMax = 5f;
    public const int _skillPointsNeeded = 5;
    public const float _percentCooldownDecresePerSkill = 0.01f;
    public const float _primaryWeight = 1.5f;
    public const float _secondaryWeight = 1f;
    public const float _baseDuration = 0f;

    public const string _description = "Precise attack on opponent's weak spot.\n\tDeals 150% weapon damage of 1st sword equipped, 100% of 2nd sword if equipped.\n\tReduces armor on target by 10% for 15s, stacking up to 3 times.\n\tIncreases player's Impact on target.";

    private Animator anim;
    private bool animSet;

    public PrecisionStrike() {
        range = _baseRange;
        name = "Precision Strike";
        playerToEnemy = true;
        spellTypeID = _spellTypeID;
        cooldownID = _spellTypeID;
        cooldownMax = _cooldownMax;
        meleeSelects = true;
        isMagic = false;
        isPhysical = true;
        isWeaponSkill = false;
        damages = true;
        heals = false;
        description = _description;
        skillPointsNeeded = _skillPointsNeeded;
        doTDuration = _baseDuration;
        spellClasses = new int[] { (int)SpellClasses.sword };
        spellWeapons = new List<int>() { (int)Item.SubType.sword, (int)Item.SubType.broadsword };
    }

    public override bool CanCast(Hero hero) {
        if (hero.spSword < _skillPointsNeeded) { UI.current.Alert("You need at least 5 points in Swords to cast Precision Strike"); return false; }
        if (!SpellWeaponEquippedAny(spellWeapons)) { UI.current.Alert("Equipped sword or broadsword required to cast " + name); return false; }
        if (!CommonChecks()) { return false; }
        // CanCast selects a melee target itself when none is set, and Cast does no selection of
        // its own. The range test that follows uses the hero's selected object, not the spell's
        // target field.
        if (target == null) { MeleeSelect(); }
        if (!InRange(Hero.current.selectedGameObject, true)) { return false; }
        return true;
    }

    public override void Cast() {
        TriggerCooldown();
        TriggerGlobalCooldown();

        // A null target at this point only sends the animation, since no MeleeSelect call happens
        // in Cast.
        if (target != null) {
            if (InRange(target, true)) {
                SendTargetedCastToServer();
            } else {
                SendAnimationOnlyToServer();
            }
        } else {    // No one is in front
            SendAnimationOnlyToServer();
        }
        SetSpellEffectStats();
        CastOnClient(true);
    }

    public override void CastOnClient(bool heros) {
        PrecisionStrikeEffect spellEffect = GameObject.Instantiate(SpellTypes.current.GetSpellEffect(spellTypeID), new Vector2(source.transform.position.x, source.transform.position.y), Quaternion.identity).GetComponent<PrecisionStrikeEffect>();
        spellEffect.spell = this;
        spellEffect.heros = heros;
        spellEffect.source = source;
    }

    /// <summary>
    /// Each Swords point above the 5 needed cuts the cooldown by 1 %. For example, 15 points give a
    /// bonus of 10, so the multiplier is 1 − 0.01 × 10 = 0.9 and the cooldown is 5 × 0.9 = 4.5 s.
    /// At exactly 5 points the cooldown stays at 5 s.
    /// </summary>
    public override float GetBaseCooldown() {
        int skillPointsBonus = Hero.current.spSword - _skillPointsNeeded;
        float atkSpdMulti = 1 - (_percentCooldownDecresePerSkill * skillPointsBonus);
        return _cooldownMax * atkSpdMulti;
    }

    /// <summary>
    /// Applies 150 % to the first sword counted and 100 % to a second, then a fixed 1 % per Swords
    /// point. Example with damage at 0: a primary sword of 20, a secondary sword of 10 and 10
    /// Swords points give (30 + 10) × 1.1 = 44.
    /// </summary>
    public override float CalculateDamage() {
        bool weaponEquipped = false;

        Item primary = Hero.current.primaryWeapon;
        Item secondary = Hero.current.secondaryWeapon;

        if (primary != null) {
            if (primary.IsSword() || primary.IsBroadSword()) {
                damage += primary.damage * _primaryWeight;
                weaponEquipped = true;
            }
        }
        if (secondary != null) {
            if (secondary.IsSword() || secondary.IsBroadSword()) {
                if (weaponEquipped) {
                    damage += secondary.damage * _secondaryWeight;
                } else {
                    damage += secondary.damage * _primaryWeight;
                }
            }
        }
        damage *= (1 + (Hero.current.spSword * 0.01f));
        damage = Mathf.Floor(damage);
        return damage;
    }

    /// <summary>
    /// Counts all given points, not only those above 5, and rounds to a whole second. For example,
    /// 15 points give 5 × 0.85 = 4.25, shown as 4.
    /// </summary>
    public static float SpellInfoCooldown(int skillPoints) {
        float atkSpdMulti = 1 - (_percentCooldownDecresePerSkill * skillPoints);
        return Mathf.Round(_cooldownMax * atkSpdMulti);
    }

    public static float SpellInfoDamage(int skillPoints) {
        bool weaponEquipped = false;
        float damage = 0;

        if (Hero.current.primaryWeapon != null) {
            Item primary = Hero.current.primaryWeapon;
            if (primary.IsSword() || primary.IsBroadSword()) {
                weaponEquipped = true;
                damage += primary.damage * _primaryWeight;
            }
        }
        if (Hero.current.secondaryWeapon != null) {
            Item secondary = Hero.current.secondaryWeapon;
            if (secondary.IsSword() || secondary.IsBroadSword()) {
                if (weaponEquipped) {
                    damage += secondary.damage * _secondaryWeight;
                } else {
                    // Without a primary sword, the secondary counts at its full damage here.
                    damage += secondary.damage;
                }
            }
        }
        // Scales by the hero's own Swords points, not by the skillPoints argument.
        damage *= (1 + (Hero.current.spSword * 0.01f));
        return Mathf.Floor(damage);
    }
}
