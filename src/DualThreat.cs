/*
 * Dual-wield melee skill that needs a sword or broadsword together with a dagger. CanCast checks
 * Sword and Close Combat points, both weapon groups and the shared checks. Cast follows the same
 * target, range and animation-only path as DrowningBlade, which also uses this spell's cooldown
 * ID. Damage adds the first qualifying weapon at full weight and the second at half, then scales
 * by Sword points and floors.
 */
using System.Collections.Generic;
using UnityEngine;

public class DualThreat : Spell {
    public const int _spellTypeID = 201;
    public const float _baseRange = 2;
    public const float _cooldownMax = .5f;
    public const int _swordPointsNeed = 5;
    public const int _closeCombatPointsNeeded = 5;
    public const float _primaryWeight = 1f;
    public const float _secondaryWeight = .5f;
    public const float _baseDuration = 0f;
    public const string _description = 
        "Twice the weapons, twice the danger!" +
        "\n\tDeals 100% primary weapon damage, 50% of secondary. Generates 1 TA." +
        "\n\tMust have one sword and one dagger equipped." +
        "\n\tCooldown is the average of all equipped weapons.";

    public DualThreat () {
        range = _baseRange;
        name = "Dual Threat";
        playerToEnemy = true;
        spellTypeID = _spellTypeID;
        cooldownID = _spellTypeID;
        cooldownMax = _cooldownMax;
        meleeSelects = true;
        isMagic = false;
        isPhysical = true;
        isWeaponSkill = true;
        damages = true;
        heals = false;
        description = _description;
        // This spell carries no DoT time.
        doTDuration = _baseDuration;
        spellClasses = new int[] {
            (int)SpellClasses.sword,
            (int)SpellClasses.closeCombat
        };
        spellWeapons = new List<int>() {
            (int)Item.SubType.sword,
            (int)Item.SubType.broadsword,
            (int)Item.SubType.dagger
        };
    }

    public override bool CanCast (Hero hero) {
        if (hero.spSword < _swordPointsNeed || hero.spCloseCombat < _closeCombatPointsNeeded) {
            UI.current.Alert("You need at least " + _swordPointsNeed.ToString() + " points in Swords and Close Combat to cast " + name);
            return false;
        }

        // Swords and broadswords form one group and the dagger the other, matching the
        // sword-and-dagger wording of the alert below.
        List<int> equippableWeapons = new List<int>() { (int)Item.SubType.sword, (int)Item.SubType.broadsword };
        List<int> equippableWeapons2 = new List<int>() { (int)Item.SubType.dagger };
        if (!SpellWeaponEquippedBoth(equippableWeapons, equippableWeapons2)) {
            UI.current.Alert("Equipped sword and dagger required to cast " + name);
            return false;
        }

        if (!CommonChecks()) {
            return false;
        }

        return true;
    }

    public override void Cast () {
        // Cooldowns start first, as in DrowningBlade, so a miss or out-of-range swing still spends
        // them.
        TriggerCooldown();
        TriggerGlobalCooldown();
        if (target == null) {
            MeleeSelect();
        }
        if (target != null) {
            if (InRange(target, true)) {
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

    public override void CastOnClient (bool heros) {
        DualThreatEffect effect = GameObject.Instantiate(
            SpellTypes.current.GetSpellEffect(spellTypeID),
            new Vector2(source.transform.position.x, source.transform.position.y),
            Quaternion.identity
        ).GetComponent<DualThreatEffect>();
        effect.spell = this;
        effect.heros = heros;
        effect.source = source;
        effect.target = target;
    }

    public override float CalculateDamage() {
        bool has1hSword = false;
        Item pw = Hero.current.primaryWeapon;
        Item sw = Hero.current.secondaryWeapon;
        
        if(pw != null) {
            // Daggers count here, so a dagger in the primary hand adds its full damage and sets
            // has1hSword even though no sword is involved.
            if(pw.IsSword() || pw.IsBroadSword() || pw.IsDagger()) {
                damage += pw.damage;
                has1hSword = true;
            }
        } 
        if(sw != null) {
            if (sw.IsSword() || sw.IsBroadSword() || sw.IsDagger()) {
                // For example, a 100-damage sword primary and a 40-damage dagger secondary add 100
                // + 40 × 0.5 = 120 to the damage field before scaling.
                if(has1hSword) {
                    damage += (sw.damage * _secondaryWeight);
                } else {
                    damage += sw.damage;
                }
            }
        }

        // Scaling uses Sword points only, not Close Combat, and the result is written back to the
        // damage field, so later calls start from this value.
        damage = damage * (1 + (Hero.current.spSword * _dmgHealPerSP));
        damage = Mathf.Floor(damage);
        return damage;
    }

    public static float SpellInfoDamage(int skillPoints) {
        bool has1hSword = false;
        // The preview sum starts at 0 and checks only swords and broadswords, using the 1 and 0.5
        // weights.
        float spell_damage = 0;
        if(Hero.current.primaryWeapon != null) {
            Item pw = Hero.current.primaryWeapon;
            if(pw.IsSword() || pw.IsBroadSword()) {
                has1hSword = true;
                spell_damage += pw.damage * _primaryWeight;
            }
        }
        if(Hero.current.secondaryWeapon != null) {
            Item sw = Hero.current.secondaryWeapon;
            if(sw.IsSword() || sw.IsBroadSword()) {
                if(has1hSword) {
                    spell_damage += sw.damage * _secondaryWeight;
                } else {
                    spell_damage += sw.damage * _primaryWeight;
                }
            }
        }
        
        // Scales by the skillPoints argument so the preview can show any point total, then floors
        // once.
        spell_damage = spell_damage * (1 + (skillPoints * _dmgHealPerSP));
         
        return Mathf.Floor(spell_damage);
    }
}
