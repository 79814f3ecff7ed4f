/*
 * Defines a sword-and-healing melee attack. CanCast checks Sword and Healing points and an
 * equipped sword or broadsword. Cast starts cooldowns and melee-selects when nothing is targeted.
 * It sends a targeted or animation-only cast depending on range, then spawns the local effect.
 * Damage comes from blade weapons weighted by slot and scaled by Sword points. SpellInfoDamage and
 * SpellInfoHeal give previews for a given point count, the heal being a tenth of the previewed
 * damage.
 */
using System.Collections.Generic;
using UnityEngine;

public class SlashOfLight : Spell {
    public const int _spellTypeID = 206;
    public const float _baseRange = 2;
    public const float _cooldownMax = 0.5f;
    public const int _swordPointsNeeded = 5;
    public const int _healingPointsNeeded = 5;
    public const float _primaryWeight = 0.8f;
    public const float _secondaryWeight = 0.4f;
    public const float _baseDuration = 0f;
    public const float _healingPercentage = 0.1f;
    public const string _description = 
"Let light guide your sword.\n\tDeals 80% weapon damage of 1st sword equipped, 40% of 2nd if equpped and heals caster for 10% of damage dealt.\n\tCooldown is the average of all equipped swords.";

    public SlashOfLight () {
        this.range = _baseRange;
        this.name = "Slash Of Light";
        this.playerToEnemy = true;
        this.spellTypeID = _spellTypeID;
        // Shares Slice's cooldown ID instead of using its own type ID.
        this.cooldownID = Slice._spellTypeID;
        this.cooldownMax = _cooldownMax;
        this.meleeSelects = true;
        this.isMagic = false;
        this.isPhysical = true;
        this.isWeaponSkill = true;
        this.damages = true;
        this.heals = false;
        this.description = _description;
        // Zero duration: this strike sets no damage-over-time window.
        this.doTDuration = _baseDuration;
        this.spellClasses = new int[] {(int)SpellClasses.sword, (int)SpellClasses.healing};
        this.spellWeapons = new List<int> {(int)Item.SubType.sword, (int)Item.SubType.broadsword};
    }

    public override bool CanCast (Hero hero) {
        // Both skills need at least 5 points.
        if (hero.spSword < _swordPointsNeeded || hero.spHealing < _healingPointsNeeded) {
            UI.current.Alert("You need at least " + _swordPointsNeeded + " points in Swords and Healing to cast" + this.name);    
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
        // Cooldowns are spent even when the swing ends up animation-only.
        TriggerCooldown();
        TriggerGlobalCooldown();
        if (this.target == null) {
            MeleeSelect();
        }
        // A target outside range, or none found by melee selection, still produces an animation
        // and a local effect, but no targeted cast.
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
        // Spawned at the caster's position; target is passed through and may be null.
        GameObject spellEffect = GameObject.Instantiate(
            SpellTypes.current.GetSpellEffect(this.spellTypeID), 
            new Vector2(source.transform.position.x, source.transform.position.y),
            Quaternion.identity);
        SlashOfLightEffect sae = spellEffect.GetComponent<SlashOfLightEffect>();
        sae.spell = this;
        sae.heros = heros;
        sae.source = source;
        sae.target = target;
    }

    /// <summary>
    /// Accumulates into the inherited damage field; the primary sword counts at the primary weight
    /// and a lone secondary also counts at the primary weight.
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
        // For example, a 20-damage sword alone gives 16, which is then multiplied by 1 + spSword *
        // _dmgHealPerSP and floored.
        damage *= 1 + Hero.current.spSword * _dmgHealPerSP;
        damage = Mathf.Floor(damage);
        return damage;
    }

    /// <summary>
    /// Same weighting as CalculateDamage, but from a zero start and scaled by the given points, for
    /// display.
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
    /// Rebuilds the weapon total like SpellInfoDamage, then takes 10%: a lone 20-damage sword at 0
    /// points gives 16, and 16 * 0.1 = 1.6 floors to 1.
    /// </summary>
    public static float SpellInfoHeal (int skillPoints) {
        bool boolPrimary = false;
        float heal = 0;
        if (Hero.current.primaryWeapon != null) {
            Item prim = Hero.current.primaryWeapon;
            if (prim.IsSword() || prim.IsBroadSword()) {
                boolPrimary = true;
                heal += prim.damage * _primaryWeight;
            }
        }
        if (Hero.current.secondaryWeapon != null) {
            Item sec = Hero.current.secondaryWeapon;
            if (sec.IsSword() || sec.IsBroadSword()) {
                if (boolPrimary) {
                    heal += sec.damage * _secondaryWeight;
                } else {
                    heal += sec.damage * _primaryWeight;
                }
            }
        }
        heal *= 1 + skillPoints * _dmgHealPerSP;
        // Flooring happens once, after the percentage, so the heal is the floor of a tenth of the
        // unfloored scaled damage.
        return Mathf.Floor(heal * _healingPercentage);
    }
}
