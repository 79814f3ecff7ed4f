/*
 * Defines a combined sword-and-ranged attack that needs one melee weapon and one ranged weapon and
 * reaches 15 m. The local effect switches to a sword hit when the target is within 2 m. CanCast
 * checks Swords and Marksmanship points, the weapon pair, the shared checks and range to the
 * selected object. Cast spends the cooldowns, sends a targeted or animation-only cast, and spawns
 * the effect. Damage comes only from the equipped melee weapons and scales with Swords points;
 * SpellInfoDamage gives a display figure for a given skill value.
 */
using UnityEngine;
using System.Collections.Generic;

public class RaidersShot : Spell {
    // Data
    public const int _spellTypeID = 202;
    public const float _baseRange = 15;
    public const int _swordPointsNeed = 5;
    public const int _marksmanshipPointsNeeded = 5;
    public const float _primaryWeight = 1f;
    public const float _secondaryWeight = 0.5f;

    public const string _description = "Lethal at any range!\n\tDeals 100% primary weapon damage, 50% of secondary.\n\tMust have one sword and one pistol equipped. Pistol hits at 15m, sword if within 2m.\n\tCooldown is the average of all equipped swords.";

    // Methods
    public RaidersShot() {
        range = _baseRange;
        name = "Raider's Shot";
        playerToEnemy = true;
        spellTypeID = _spellTypeID;
        // Uses cooldownID 1, the same value PoisonedBlade sets.
        cooldownID = 1;
        meleeSelects = true;
        isMagic = false;
        isPhysical = true;
        isWeaponSkill = true;
        damages = true;
        heals = false;
        description = _description;
        spellClasses = new int[] { (int)SpellClasses.sword, (int)SpellClasses.marksmanship };
        // Lists both melee and ranged subtypes; CanCast uses its own two lists to require one of
        // each.
        spellWeapons = new List<int>() { (int)Item.SubType.sword, (int)Item.SubType.broadsword, (int)Item.SubType.pistol, (int)Item.SubType.rifle, (int)Item.SubType.bow };
    }

    public override bool CanCast(Hero hero) {
        if (hero.spSword < _swordPointsNeed || hero.spMarksmanship < _marksmanshipPointsNeeded) { UI.current.Alert("You need at least 5 points in Swords and Marksmanship to cast" + name); return false; }
        // SpellWeaponEquippedBoth gets the melee group first and the ranged group second, so a
        // sword alone or a ranged weapon alone does not pass.
        if (!SpellWeaponEquippedBoth(
            new List<int>() { (int)Item.SubType.sword, (int)Item.SubType.broadsword },
            new List<int>() { (int)Item.SubType.pistol, (int)Item.SubType.rifle, (int)Item.SubType.bow })) {
            UI.current.Alert("Equipped sword and pistol, rifle, or bow required to cast " + name);
            return false;
        }            
        if (!CommonChecks()) { return false; }        
        // The range test runs against the hero's selected object, after the skill and weapon
        // checks have passed.
        if (!InRange(Hero.current.selectedGameObject, true)) { return false; }
        return true;
    }

    public override void Cast() {
        TriggerCooldown();
        TriggerGlobalCooldown();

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
        RaidersShotEffect spellEffect = GameObject.Instantiate(SpellTypes.current.GetSpellEffect(spellTypeID), new Vector2(source.transform.position.x, source.transform.position.y), Quaternion.identity).GetComponent<RaidersShotEffect>();
        spellEffect.spell = this;
        spellEffect.heros = heros;
        spellEffect.source = source;
        spellEffect.target = target;
        // The local effect switches to the sword hit within 2 m. With no target, it stays
        // out of sword range.
        spellEffect.inSwordRange = target != null && Distance.CheckWithin(source.GetComponent<Inhabitant>(), target.GetComponent<Inhabitant>(), 2f);
        Debug.Log("RaidersShot.CastOnClient: inSwordRange: " + spellEffect.inSwordRange.ToString());
    }

    /// <summary>
    /// Counts swords, broadswords or daggers; ranged weapons add nothing. Example with damage at 0:
    /// a primary pistol of 30 and a secondary sword of 20 give just 20, because the pistol is
    /// skipped and no melee primary was counted. That 20 is then multiplied by (1 + spSword ×
    /// _dmgHealPerSP) and floored.
    /// </summary>
    public override float CalculateDamage() {
        bool weaponEquipped = false;
        Item primary = Hero.current.primaryWeapon;
        Item secondary = Hero.current.secondaryWeapon;

        if (primary != null) {
            if (primary.IsSword() || primary.IsBroadSword() || primary.IsDagger()) {
                damage += primary.damage;
                weaponEquipped = true;
            }
        }
        if (secondary != null) {
            if (secondary.IsSword() || secondary.IsBroadSword() || secondary.IsDagger()) {
                if (weaponEquipped) {
                    damage += secondary.damage * _secondaryWeight;
                } else {
                    damage += secondary.damage;
                }
            }
        }
        damage *= (1 + (Hero.current.spSword * _dmgHealPerSP));
        damage = Mathf.Floor(damage);
        return damage;
    }

    /// <summary>
    /// Counts only swords and broadswords, at 100 % for the first and 50 % for the second, scaled
    /// by the given points.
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
        damage *= (1 + (skillPoints * _dmgHealPerSP));
        return Mathf.Floor(damage);
    }
}
