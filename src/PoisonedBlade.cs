/*
 * Defines a melee sword-and-alchemy spell that hits a target for weighted sword damage and applies
 * a poison over time. CanCast checks skill points, an equipped sword or broadsword, and the shared
 * checks. Cast then spends the cooldowns, picks a melee target if none is set, and tells the
 * server either a targeted hit or an animation only. It then spawns the local effect. The damage,
 * DoT and DoT-duration overrides read the current hero's weapons and skill points, and the static
 * SpellInfo methods compute the same kinds of figures from a given skill value for display.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoisonedBlade : Spell {
    public const int _spellTypeID = 203;
    public const float _baseRange = 2;
    public const float _cooldownMax = 0.5f;
    public const int _swordPointsNeeded = 5;
    public const int _alchemyPointsNeeded = 5;
    public const float _primaryWeight = 0.8f;
    public const float _secondaryWeight = 0.4f;
    public const float _baseDoTDuration = 3f;

    public const string _description = "Poison and steel.\n\tDeals 80% weapon damage of 1st sword equipped, 40% of 2nd if equpped. Poisons for 1 point of damage for each point in Alchemy skill.\n\tCooldown is the average of all equipped swords.";

    public PoisonedBlade() {
        range = _baseRange;
        name = "Poisoned Blade";
        playerToEnemy = true;
        spellTypeID = _spellTypeID;
        // Uses cooldownID 1, the same value RaidersShot sets, rather than its own type ID as the
        // other cooldown-setting spells in these files do.
        cooldownID = 1;
        cooldownMax = _cooldownMax;
        meleeSelects = true;
        isMagic = false;
        isPhysical = true;
        isWeaponSkill = true;
        damages = true;
        heals = false;
        description = _description;
        // doTDuration starts at the 3 s base; CalculateDoTDuration adds the Alchemy tiers on top
        // of that base.
        doTDuration = _baseDoTDuration;
        // Two classes are listed because Swords drives the hit scaling and Alchemy drives the
        // poison and its duration.
        spellClasses = new int[] { (int)SpellClasses.sword, (int)SpellClasses.alchemy };
        spellWeapons = new List<int>() { (int)Item.SubType.sword, (int)Item.SubType.broadsword };
    }

    public override bool CanCast(Hero hero) {
        // Both skills must reach 5, and one short skill fails the whole check. The checks run in
        // this order, so only the first failing one raises an alert.
        if (hero.spSword < _swordPointsNeeded || hero.spAlchemy < _alchemyPointsNeeded) { UI.current.Alert("You need at least 5 points in Swords and Alchemy to cast" + name); return false; }
        if (!SpellWeaponEquippedAny(spellWeapons)) { UI.current.Alert("Equipped sword or broadsword required to cast " + name); return false; }
        if (!CommonChecks()) { return false; }
        return true;
    }

    public override void Cast() {
        // Cooldowns are spent before any target lookup, so a swing that finds nobody in front
        // still uses them.
        TriggerCooldown();
        TriggerGlobalCooldown();

        // If no target, check for melee target
        if (target == null) {
            // With no target chosen, MeleeSelect tries to pick one; if target is still null
            // afterwards, only the animation is sent.
            MeleeSelect();
        }

        if (target != null) {
            // A target out of melee range gets an animation-only message, so no hit is requested
            // for it.
            if (InRange(target, true)) {
                SendTargetedCastToServer();
            } else {
                SendAnimationOnlyToServer();
            }
        } else {    // No one is in front
            SendAnimationOnlyToServer();
        }
        // Stats are set before the local effect is spawned and handed a reference to this spell.
        SetSpellEffectStats();
        CastOnClient(true);
    }

    public override void CastOnClient(bool heros) {
        // The effect prefab for this spell type is placed at the caster's 2D position with no
        // rotation. Its component is then given this spell, the owner flag, the caster and the
        // target.
        PoisonedBladeEffect spellEffect = GameObject.Instantiate(SpellTypes.current.GetSpellEffect(spellTypeID), new Vector2(source.transform.position.x, source.transform.position.y), Quaternion.identity).GetComponent<PoisonedBladeEffect>();
        spellEffect.spell = this;
        spellEffect.heros = heros;
        spellEffect.source = source;
        spellEffect.target = target;
    }

    /// <summary>
    /// Adds weighted sword damage onto the damage field, then scales it by Swords points and floors
    /// it. Example with damage at 0: a primary sword of 20 and a secondary broadsword of 10 give 20
    /// × 0.8 + 10 × 0.4 = 20, which is then multiplied by (1 + spSword × _dmgHealPerSP).
    /// </summary>
    public override float CalculateDamage() {
        bool weaponEquipped = false;

        Item primary = Hero.current.primaryWeapon;
        Item secondary = Hero.current.secondaryWeapon;
        
        if (primary != null) {
            if (primary.IsSword() || primary.IsBroadSword()) {
                // The first matching sword counts at the primary weight, as in the info panel.
                damage += primary.damage * _primaryWeight;
                weaponEquipped = true;
            }
        }
        if (secondary != null) {
            if (secondary.IsSword() || secondary.IsBroadSword()) {
                // A secondary sword is weighted only when a primary sword was already counted.
                // Otherwise it counts at the primary weight.
                if (weaponEquipped) {
                    damage += secondary.damage * _secondaryWeight;
                } else {
                    damage += secondary.damage * _primaryWeight;
                }
            }
        }
        // The multiplier grows linearly with Swords points; Mathf.Floor then drops the fraction so
        // the hit is a whole number.
        damage *= (1 + (Hero.current.spSword * _dmgHealPerSP));
        damage = Mathf.Floor(damage);
        return damage;
    }

    /// <summary>
    /// The poison value is Alchemy points times the same per-point scaling, so it grows faster than
    /// linearly. With 10 points it is floor(10 × (1 + 10 × _dmgHealPerSP)); with zero Alchemy it is
    /// 0.
    /// </summary>
    public override float CalculateDoT() {
        Debug.Log("Poisoned Blade DoT: " + ((Hero.current.spAlchemy) * (1 + (Hero.current.spAlchemy * _dmgHealPerSP))).ToString());
        return Mathf.Floor((Hero.current.spAlchemy) * (1 + (Hero.current.spAlchemy * _dmgHealPerSP)));
    }

    public override float CalculateDoTDuration() {
        // Tiers by Alchemy: exactly 20 gives 8 s, 15 to 19 give 6 s, 10 to 14 give 5 s, 5 to 9
        // give 4 s, and below 5 gives the base 3 s. The checks run from the highest tier down, so
        // the first match wins.
        if (Hero.current.spAlchemy == 20) { return _baseDoTDuration + 5f; }
        if (Hero.current.spAlchemy >= 15) { return _baseDoTDuration + 3f; }
        if (Hero.current.spAlchemy >= 10) { return _baseDoTDuration + 2f; }
        if (Hero.current.spAlchemy >= 5) { return _baseDoTDuration + 1f; }
        return _baseDoTDuration;
    }

    /// <summary>
    /// Info-panel figure. Unlike CalculateDamage, it starts from zero.
    /// </summary>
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
                    damage += secondary.damage * _primaryWeight;
                }
            }
        }
        // The skill value is passed in rather than read from the hero, so the panel can show the
        // figure for any point count.
        damage *= (1 + (skillPoints * _dmgHealPerSP));
        return Mathf.Floor(damage);
    }

    /// <summary>
    /// Uses the same tiers as CalculateDoTDuration, but driven by the given skill points; for
    /// example, 12 points give 3 + 2 = 5 s.
    /// </summary>
    public static float SpellInfoDoTDuration(int skillPoints) {
        if (skillPoints == 20) { return _baseDoTDuration + 5f; }
        if (skillPoints >= 15) { return _baseDoTDuration + 3f; }
        if (skillPoints >= 10) { return _baseDoTDuration + 2f; }
        if (skillPoints >= 5) { return _baseDoTDuration + 1f; }
        return _baseDoTDuration;
    }
}
