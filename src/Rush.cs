/*
 * Defines a Close Combat dash attack with daggers that carries the caster to a target and hits for
 * weighted dagger damage. CanCast needs 1 Close Combat point, an equipped dagger, the shared
 * checks and the selected object in range; the range itself grows with Close Combat points. Cast
 * acts only on a non-null target: it spawns the effect, which moves the caster when the target is
 * more than 1 m away, and spends the cooldowns last. The SpellInfo methods give damage and range
 * for display from a given skill value.
 */
using UnityEngine;
using System.Collections.Generic;

public class Rush : Spell {
    public const int _spellTypeID = 11;
    public const float _baseRange = 10; //meters
    /// <summary>
    /// Within this distance the caster is not moved.
    /// </summary>
    public const float _noRushRange = 1; //meters
    public const int _skillPointsNeeded = 1;
    public const float _percentRangeIncreasePerSkill = 0.05f;
    public const float _impactIncrease = 0.2f;
    public const float _baseHitDmg = 50;
    public const float _speed = 20;
    public const float _secondaryWeight = 0.5f;

    public const string _description = "Rush and attack your target.\n\tDeals 100% weapon damage of 1st dagger equipped, 50% of 2nd if equpped.\n\tGenerates 1 point of Tactical Advantage.\n\tCooldown is the average of all equipped daggers.";

    public Rush() {
        range = _baseRange;
        name = "Rush";
        playerToEnemy = true;
        spellTypeID = _spellTypeID;
        cooldownID = _spellTypeID;
        // The damage field starts at 50 here, and CalculateDamage adds dagger damage onto this
        // field.
        damage = _baseHitDmg;
        speed = _speed;
        isWeaponSkill = true;
        isMagic = false;
        isPhysical = true;
        damages = true;
        description = _description;
        skillPointsNeeded = _skillPointsNeeded;
        spellClasses = new int[] { (int)SpellClasses.closeCombat };
        spellWeapons = new List<int>() { (int)Item.SubType.dagger };
    }

    public override bool CanCast(Hero hero) {
        if (hero.spCloseCombat < _skillPointsNeeded) { UI.current.Alert("You need at least 1 point in Close Combat to cast Rush"); return false; }
        if (!SpellWeaponEquippedAny(spellWeapons)) { UI.current.Alert("Equipped dagger required to cast " + name); return false; }
        if (!CommonChecks()) { return false; }
        if (!InRange(Hero.current.selectedGameObject, true)) { return false; }
        return true;
    }

    public override float CalculateRange() {
        // Each Close Combat point above 1 adds 5 % range. For example, 11 points give (1 + 10 ×
        // 0.05) × 10 = 15 m; at 1 point the range is the 10 m base.
        return ((1 + (Hero.current.spCloseCombat - _skillPointsNeeded) * _percentRangeIncreasePerSkill) * range);
    }

    public override void Cast() {
        // Cooldowns are spent only after the cast goes out, so a target that is gone costs
        // nothing.
        if (target != null) {
            SendTargetedCastToServer();                
            SetSpellEffectStats();
            CastOnClient(true);
            TriggerCooldown();
            TriggerGlobalCooldown();            
        } else {
            Debug.Log("Rush->Cast: Target already died");
        }        
    }
    public override void CastOnClient(bool heros) {
        RushEffect spellEffect = GameObject.Instantiate(SpellTypes.current.GetSpellEffect(spellTypeID), new UnityEngine.Vector2(source.transform.position.x, source.transform.position.y), Quaternion.identity).GetComponent<RushEffect>();
        spellEffect.spell = this;
        spellEffect.heros = heros;
        spellEffect.speed = speed;
        spellEffect.source = source;
        spellEffect.target = target;
        // Beyond 1 m the caster is moved. The hero's spellMoving flag is raised only when heros is
        // true, while the effect's own flag is set in both cases.
        if (!Distance.CheckWithin(source.GetComponent<Inhabitant>(), target.GetComponent<Inhabitant>(), _noRushRange)) {
            if (heros) { Hero.current.spellMoving = true; }
            spellEffect.spellMoving = true;
        }
    }

    /// <summary>
    /// Counts only daggers: the first at full damage, a second at half. Example with damage at 0: a
    /// primary dagger of 12 and a secondary dagger of 8 give 12 + 8 × 0.5 = 16. That 16 is then
    /// multiplied by (1 + spCloseCombat × _dmgHealPerSP) and floored.
    /// </summary>
    public override float CalculateDamage() {
        bool weaponEquipped = false;
        if (Hero.current.primaryWeapon != null) {
            if (Hero.current.primaryWeapon.IsDagger()) {
                damage += Hero.current.primaryWeapon.damage;
                weaponEquipped = true;
            }
        }
        if (Hero.current.secondaryWeapon != null) {
            if (Hero.current.secondaryWeapon.IsDagger()) {
                if (weaponEquipped) {
                    damage += Hero.current.secondaryWeapon.damage * _secondaryWeight;
                } else {
                    damage += Hero.current.secondaryWeapon.damage;
                }
            }
        }
        damage *= (1 + (Hero.current.spCloseCombat * _dmgHealPerSP));
        damage = Mathf.Floor(damage);
        return damage;
    }

    public static float SpellInfoDamage(int skillPoints) {
        bool weaponEquipped = false;
        float damage = 0;

        if (Hero.current.primaryWeapon != null) {
            if (Hero.current.primaryWeapon.IsDagger()) {
                weaponEquipped = true;
                damage += Hero.current.primaryWeapon.damage;
            }
        }
        if (Hero.current.secondaryWeapon != null) {
            if (Hero.current.secondaryWeapon.IsDagger()) {
                if (weaponEquipped) {
                    damage += Hero.current.secondaryWeapon.damage * _secondaryWeight;
                } else {
                    damage += Hero.current.secondaryWeapon.damage;
                }
            }
        }
        // The given skill points replace the hero's Close Combat value here, so the panel can
        // preview any point count.
        damage *= (1 + (skillPoints * _dmgHealPerSP));
        return Mathf.Floor(damage);
    }

    public static float SpellInfoRange(int skillPoints) {
        // Same formula on the 10 m base, floored for display: 4 points give 1.15 × 10 = 11.5,
        // shown as 11.
        float range = ((1 + (skillPoints - _skillPointsNeeded) * _percentRangeIncreasePerSkill) * _baseRange);
        return Mathf.Floor(range);
    }
}
