/*
 * Defines a dagger strike that requires Close Combat points, an equipped dagger and at least two
 * Tactical Advantage. CanCast checks those in turn, then the shared checks and the range to the
 * hero's selected object. Cast sends a targeted cast and spawns the effect only while a target
 * still exists, starting cooldowns afterwards. Damage takes the full value of the first dagger
 * found and half of a second, scaled by Close Combat points.
 */
using System.Collections.Generic;
using UnityEngine;

public class Slice : Spell {
    public const int _spellTypeID = 12;
    public const float _baseRange = 2;
    public const int _skillPointsNeeded = 5;
    public const float _secondaryWeight = 0.5f;
    public const float _baseDuration = 0f;
    /// <summary>
    /// Minimum Tactical Advantage; CanCast rejects any count below 2.
    /// </summary>
    public const int _minTA = 2;
    public const string _description = 
"Requires at least 2 Tactical Advantage.\n\tDeals 100% weapon dmg of 1st dagger equipped, 50% of 2nd if equipped.\n\tConsumes all Tactical Advantage to bleed target for 50% of primary weapon damage for: 2TA=7s, 3=11s, 4=16s, or 5=20s.\n\tCooldown is the average of all equipped daggers.";

    public Slice () {
        this.range = _baseRange;
        this.name = "Slice";
        this.playerToEnemy = true;
        this.spellTypeID = _spellTypeID;
        // Unlike the sword strikes that borrow this ID, Slice keys its cooldown to its own type
        // ID.
        this.cooldownID = _spellTypeID;
        this.isMagic = false;
        this.isPhysical = true;
        this.isWeaponSkill = true;
        this.damages = true;
        this.heals = false;
        this.description = _description;
        this.skillPointsNeeded = _skillPointsNeeded;
        this.doTDuration = _baseDuration;
        this.spellClasses = new int[] {(int)SpellClasses.closeCombat};
        this.spellWeapons = new List<int> {(int)Item.SubType.dagger};
    }

    public override bool CanCast (Hero hero) {
        if (hero.spCloseCombat < _skillPointsNeeded) {
            UI.current.Alert("You need at least " + _skillPointsNeeded + " points in Close Combat to cast Slice");
            return false;
        }
        if(!SpellWeaponEquippedAny(this.spellWeapons)) {
            UI.current.Alert("Equipped dagger required to cast "+ this.name);
            return false;
        }
        if (hero.tacticalAdvantages < _minTA) {
            UI.current.Alert("You need at least " + _minTA.ToString() + " Tactical Advantage to cast " + this.name);
            return false;
        }
        if (!CommonChecks()) { return false; }
        // Range is measured to the hero's selected object rather than to this.target.
        if (!InRange(Hero.current.selectedGameObject, true)) { return false; }
        return true;
    }

    public override void Cast () {
        // With no target nothing is sent and no cooldown starts; here the cooldowns come last,
        // after the server message and the local effect.
        if (this.target != null) {
            SendTargetedCastToServer();
            SetSpellEffectStats();
            CastOnClient(true);
            TriggerCooldown();
            TriggerGlobalCooldown();
        } else {
            Debug.Log("Slice.Cast: Target already died");
        }
    }

    public override void CastOnClient(bool heros) {
        GameObject spellEffect = GameObject.Instantiate(
            SpellTypes.current.GetSpellEffect(this.spellTypeID), 
            new Vector2(source.transform.position.x, source.transform.position.y),
            Quaternion.identity);
        SliceEffect se = spellEffect.GetComponent<SliceEffect>();
        se.spell = this;
        se.heros = heros;
        se.source = source;
        se.target = target;
    }

    /// <summary>
    /// For example, a 12-damage dagger in the primary slot and an 8-damage dagger in the secondary
    /// give 12 + 4 = 16. With a non-dagger primary, the 8-damage dagger counts in full, giving 8.
    /// The sum is then scaled by Close Combat points and floored.
    /// </summary>
    public override float CalculateDamage () {
        bool boolPrimary = false;
        if (Hero.current.primaryWeapon != null) {
            if (Hero.current.primaryWeapon.IsDagger()) {
                damage += Hero.current.primaryWeapon.damage;
                boolPrimary = true;
            }
        }
        if (Hero.current.secondaryWeapon != null) {
            if (Hero.current.secondaryWeapon.IsDagger () ) {
                if (boolPrimary) {
                    damage += Hero.current.secondaryWeapon.damage * _secondaryWeight;
                } else {
                    damage += Hero.current.secondaryWeapon.damage;
                }
            }
        }
        damage *= 1 + Hero.current.spCloseCombat * _dmgHealPerSP;
        damage = Mathf.Floor(damage);
        return damage;
    }

    /// <summary>
    /// Display version of CalculateDamage: the same slot rules from a zero start, scaled by the
    /// given points.
    /// </summary>
    public static float SpellInfoDamage (int skillPoints) {
        bool boolPrimary = false;
        float damage = 0;
        if (Hero.current.primaryWeapon != null && Hero.current.primaryWeapon.IsDagger()) {
            boolPrimary = true;
            damage += Hero.current.primaryWeapon.damage;
        }
        if (Hero.current.secondaryWeapon != null && Hero.current.secondaryWeapon.IsDagger()) {
            if (boolPrimary) {
                damage += Hero.current.secondaryWeapon.damage * _secondaryWeight;
            } else {
                damage += Hero.current.secondaryWeapon.damage;
            }
        }
        damage *= 1 + skillPoints * _dmgHealPerSP;
        return Mathf.Floor(damage);
    }
}
