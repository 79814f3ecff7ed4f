/*
 * Defines a sword-and-fire melee attack whose hit damage comes from an equipped sword or
 * broadsword and whose damage over time comes from Fire points. CanCast checks Sword and Fire
 * points and an equipped blade. Cast starts cooldowns and picks a melee target when none is set.
 * It sends a targeted cast only if that target is in range, otherwise an animation-only cast, and
 * always spawns the local effect. SpellInfoDamage repeats the damage rule for a given point count.
 */
using System.Collections.Generic;
using UnityEngine;

public class SlashAndBurn : Spell {
    public const int _spellTypeID = 204;
    public const float _baseRange = 2;
    public const float _cooldownMax = 0.5f;
    public const int _swordPointsNeeded = 5;
    public const int _firePointsNeeded = 5;
    public const float _primaryWeight = 0.8f;
    public const float _secondaryWeight = 0.4f;
    public const float _baseDoTDuration = 3f;
    public const string _description = 
"You are scortched earth.\n\tDeals 80% weapon damage of 1st sword equipped, 40% of 2nd if equpped. Burns for 2 points of damage for each point in Fire skill.\n\tCooldown is the average of all equipped swords.";

    public SlashAndBurn () {
        this.range = _baseRange;
        this.name = "Slash & Burn";
        this.playerToEnemy = true;
        this.spellTypeID = _spellTypeID;
        // Uses Slice's cooldown ID rather than its own type ID, so the two spells share that
        // cooldown entry.
        this.cooldownID = Slice._spellTypeID;
        this.cooldownMax = _cooldownMax;
        this.meleeSelects = true;
        this.isMagic = false;
        this.isPhysical = true;
        this.isWeaponSkill = true;
        this.damages = true;
        this.heals = false;
        this.description = _description;
        this.doTDuration = _baseDoTDuration;
        this.spellClasses = new int[] {(int)SpellClasses.sword, (int)SpellClasses.fire};
        this.spellWeapons = new List<int> {(int)Item.SubType.sword, (int)Item.SubType.broadsword};
    }

    public override bool CanCast (Hero hero) {
        // Both skills must reach 5; failing either one shows a single combined alert.
        if (hero.spSword < _swordPointsNeeded || hero.spFire < _firePointsNeeded) {
            UI.current.Alert("You need at least " + _swordPointsNeeded + " points in Swords and Fire to cast" + this.name);    
            return false;
        }
        if (!SpellWeaponEquippedAny(this.spellWeapons)) {
            UI.current.Alert("Equipped sword or broadsword required to cast "+this.name);
            return false;
        }
        if (!CommonChecks()) { return false; }
        return true;
    }

    public override void Cast () {
        // Cooldowns start before any target work, so a swing with no target or out of range still
        // costs the cooldown.
        TriggerCooldown();
        TriggerGlobalCooldown();
        if (this.target == null) {
            // Melee selection runs only when nothing is already targeted; it may still leave
            // target null, which the next branch handles.
            MeleeSelect();
        }
        if (this.target != null) {
            if (InRange(this.target, true)) {
                SendTargetedCastToServer();
            } else {
                SendAnimationOnlyToServer();
            }
        } else {
            SendAnimationOnlyToServer();
        }
        SetSpellEffectStats();
        CastOnClient(true);
    }

    public override void CastOnClient(bool heros) {
        // The effect spawns at the caster, not the target, and receives the target as is, which
        // can be null after an animation-only cast.
        GameObject spellEffect = GameObject.Instantiate(
            SpellTypes.current.GetSpellEffect(this.spellTypeID), 
            new Vector2(source.transform.position.x, source.transform.position.y),
            Quaternion.identity);
        SlashAndBurnEffect sae = spellEffect.GetComponent<SlashAndBurnEffect>();
        sae.spell = this;
        sae.heros = heros;
        sae.source = source;
        sae.target = target;
    }

    /// <summary>
    /// Slot weights: a 10-damage sword in the primary slot and a 10-damage broadsword in the
    /// secondary give 8 + 4 = 12; a non-blade primary leaves the secondary at the full 0.8 weight,
    /// giving 8.
    /// </summary>
    public override float CalculateDamage () {
        bool boolPrimary = false;
        Item primary = Hero.current.primaryWeapon;
        Item secondary = Hero.current.secondaryWeapon;
        if (primary != null) {
            if (primary.IsSword() || primary.IsBroadSword()) {
                damage += primary.damage * _primaryWeight;
                boolPrimary = true;
            }
        }
        if (secondary != null) {
            if (secondary.IsSword() || secondary.IsBroadSword()) {
                if (boolPrimary) {
                    damage += secondary.damage * _secondaryWeight;
                } else {
                    damage += secondary.damage * _primaryWeight;
                }
            }
        }
        // Sword points scale the sum, e.g. 10 sword damage at weight 0.8 with s sword points gives
        // floor(8 * (1 + s * _dmgHealPerSP)).
        damage *= 1 + Hero.current.spSword * _dmgHealPerSP;
        damage = Mathf.Floor(damage);
        return damage;
    }

    public override float CalculateDoT () {
        // For example, 5 Fire points give 5 * 2 = 10, scaled by 1 + 5 * _dmgHealPerSP and floored;
        // the log shows the value before flooring.
        Debug.Log("Slash and Burn DoT: " + (Hero.current.spFire * 2 * (1f + Hero.current.spFire * _dmgHealPerSP)).ToString());
        return Mathf.Floor(Hero.current.spFire * 2 * (1f + Hero.current.spFire * _dmgHealPerSP));
    }

    /// <summary>
    /// Returns the field set to 3 in the constructor, unaffected by skill points.
    /// </summary>
    public override float CalculateDoTDuration () {
        return doTDuration;
    }

    /// <summary>
    /// Preview version of CalculateDamage: starts from zero instead of the damage field and scales
    /// by the given point count instead of the hero's Sword points, still reading weapons from
    /// Hero.current.
    /// </summary>
    public static float SpellInfoDamage (int skillPoints) {
        bool boolPrimary = false;
        float damage = 0;
        if (Hero.current.primaryWeapon != null) {
            Item prim = Hero.current.primaryWeapon;
            if (prim.IsSword() || prim.IsBroadSword()) {
                boolPrimary = true;
                damage += prim.damage * _primaryWeight;
            }
        }
        if (Hero.current.secondaryWeapon != null) {
            Item sec = Hero.current.secondaryWeapon;
            if (sec.IsSword() || sec.IsBroadSword()) {
                if (boolPrimary) {
                    damage += sec.damage * _secondaryWeight;
                } else {
                    damage += sec.damage * _primaryWeight;
                }
            }
        }
        damage *= 1 + skillPoints * _dmgHealPerSP;
        return Mathf.Floor(damage);
    }

    /// <summary>
    /// The skill point argument is ignored; the preview is always 3.
    /// </summary>
    public static float SpellInfoDoTDuration (int skillPoints) {
        return _baseDoTDuration;
    }
}
