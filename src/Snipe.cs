/*
 * Defines a long-range aimed shot for bows, rifles and pistols. CanCast checks Marksmanship
 * points, an equipped ranged weapon and the shared checks, rejects a target that is too close,
 * then checks the maximum range to the selected object. Cast sends a targeted cast, spawns the
 * effect at the caster and starts cooldowns, but only when a target exists. Damage is triple one
 * ranged weapon's damage, scaled by Marksmanship points.
 */
using System.Collections.Generic;
using UnityEngine;

public class Snipe : Spell {
    public const int _spellTypeID = 20;
    public const float _baseRange = 15f;
    /// <summary>
    /// Targets within this distance are refused, so with the 15 range a shot needs the target
    /// between about 5 and 15 away, as judged by Distance.CheckWithin and InRange.
    /// </summary>
    public const float _minRange = 5f;
    public const float _cooldownMax = 10f;
    public const int _skillPointsNeeded = 20;
    public const float _primaryWeight = 3f; //300%
    public const float _baseDuration = 0f;
    public const string _description = 
"Fire a carefully aimed shot.\n\tDeals 300% primary weapon damage. Has 10% chance to instantly kill weaker enemies.\n\tMust be at least 5 meters from the target to line up the shot.";

    public Snipe () {
        this.range = _baseRange;
        this.name = "Snipe";
        this.playerToEnemy = true;
        this.spellTypeID = _spellTypeID;
        this.cooldownID = _spellTypeID;
        this.cooldownMax = _cooldownMax;
        this.isMagic = false;
        this.isPhysical = true;
        this.isWeaponSkill = false;
        this.damages = true;
        this.heals = false;
        this.description = _description;
        this.skillPointsNeeded = _skillPointsNeeded;
        this.doTDuration = _baseDuration;
        this.spellClasses = new int[] {(int)SpellClasses.marksmanship};
        this.spellWeapons = new List<int> {
            (int)Item.SubType.bow, 
            (int)Item.SubType.rifle, 
            (int)Item.SubType.pistol
        };
    }

    public override bool CanCast (Hero hero) {
        if (hero.spMarksmanship < _skillPointsNeeded) {
            UI.current.Alert("You need at least " + _skillPointsNeeded.ToString() + " points in Bows & Guns to cast Snipe");
            return false;
        }
        if(!SpellWeaponEquippedAny(this.spellWeapons)) {
            UI.current.Alert("Equipped pistol, rifle, or bow required to cast "+ this.name);
            return false;
        }
        if (!CommonChecks()) { return false; }
        // The minimum-distance check compares the source and target Inhabitant components and runs
        // after the shared checks but before the maximum-range check.
        if (Distance.CheckWithin(source.GetComponent<Inhabitant>(), target.GetComponent<Inhabitant>(), _minRange)) {
            UI.current.Alert("You must be at least " + _minRange.ToString() + " m from the target to cast Snipe");
            return false;
        }
        // Maximum range uses the hero's selected object, while the minimum check above uses
        // this.target.
        if (!InRange(Hero.current.selectedGameObject, true)) { return false; }
        return true;
    }

    public override void Cast () {
        // A missing target sends nothing and starts no cooldown.
        if (this.target != null) {
            SendTargetedCastToServer();
            SetSpellEffectStats();
            CastOnClient(true);
            TriggerCooldown();
            TriggerGlobalCooldown();
        } else {
            Debug.Log("Shoot->Cast: Target already died");
        }
    }

    public override void CastOnClient (bool heros) {
        GameObject spellEffect = GameObject.Instantiate(
            SpellTypes.current.GetSpellEffect(this.spellTypeID), 
            new Vector2(source.transform.position.x, source.transform.position.y),
            Quaternion.identity);
        SnipeEffect se = spellEffect.GetComponent<SnipeEffect>();
        se.spell = this;
        se.heros = heros;
        se.source = source;
        se.target = target;
    }

    /// <summary>
    /// Only one weapon counts: a bow or gun in the primary slot at 3x, or else one in the secondary
    /// slot. For example, a 10-damage rifle primary gives 30 and ignores any secondary, while a
    /// sword primary with a 6-damage pistol secondary gives 18.
    /// </summary>
    public override float CalculateDamage () {
        bool boolPrimary = false;
        Item primary = Hero.current.primaryWeapon;
        Item secondary = Hero.current.secondaryWeapon;
        if (primary != null) {
            if (primary.IsBowOrGun()) {
                damage += primary.damage * 3;
                boolPrimary = true;
            }
        }
        if (secondary != null) {
            if (secondary.IsBowOrGun() && !boolPrimary) {
                damage += secondary.damage * 3;
            }
        }
        damage *= 1 + Hero.current.spMarksmanship * _dmgHealPerSP;
        damage = Mathf.Floor(damage);
        return damage;
    }

    /// <summary>
    /// Display version: the same one-weapon rule at _primaryWeight from a zero start, scaled by the
    /// given points and floored.
    /// </summary>
    public static float SpellInfoDamage (int skillPoints) {
        bool boolPrimary = false;
        float damage = 0;
        if (Hero.current.primaryWeapon != null) {
            Item prim = Hero.current.primaryWeapon;
            if (prim.IsBowOrGun()) {
                boolPrimary = true;
                damage += prim.damage * _primaryWeight;
            }
        }
        if (Hero.current.secondaryWeapon != null) {
            Item sec = Hero.current.secondaryWeapon;
            if (sec.IsBowOrGun() && !boolPrimary) {
                damage += sec.damage * _primaryWeight;
            }
        }
        damage *= 1 + skillPoints * _dmgHealPerSP;
        return Mathf.Floor(damage);
    }
}
