/*
 * Provides a melee weapon skill that requires 5 Sword points, 5 Dark Magic points and a sword or
 * broadsword in either hand. Cast starts the cooldowns first and calls MeleeSelect when no target
 * is set. It then sends the server either a targeted cast, when the target is in range, or an
 * animation-only message, and it spawns the local effect in every case. Damage is 80% of the first
 * sword plus 40% of a second one, scaled by Sword points only. SpellInfoDamage gives the same
 * figure for a chosen point count.
 */
using System.Collections.Generic;
using UnityEngine;


public class Scythe : Spell
{
    public const int _spellTypeID = 207;
    public const float _baseRange = 2f;
    public const float _cooldownMax = 0.5f;

    public const int _swordPointsNeed = 5;
    public const int _darkMagicPointsNeed = 5;
    public const float _primaryWeight = 0.8f;
    public const float _secondaryWeight = 0.4f;
    public const float _baseDuration = 0f;
    public const string _description = "Cut down your enemies.\n"
        + "\tDeals 80% weapon damage of 1st sword equipped, 40% of 2nd if equpped and adds 20 dread to target.\n"
        + "\tCooldown is the average of all equipped swords.";

    public Scythe ()
    {
        range = _baseRange;
        name = "Scythe";
        playerToEnemy = true;

        spellTypeID = _spellTypeID;
        // Uses cooldown ID 1 rather than its own type ID, so its cooldown is tracked under ID 1
        // instead of 207.
        cooldownID = 1;
        cooldownMax = _cooldownMax;

        meleeSelects = true;

        isMagic = false;
        isPhysical = true;
        isWeaponSkill = true;

        damages = true;
        heals = false;
        description = _description;
        doTDuration = _baseDuration;
        spellClasses = new int[]{ 0, 8 };
        spellWeapons = new List<int> ();
        spellWeapons.Add ((int)Item.SubType.sword);
        spellWeapons.Add ((int)Item.SubType.broadsword);
    }

    public override bool CanCast (Hero hero)
    {
        // Both skills must reach their threshold. The alert prints only _swordPointsNeed, which
        // matches because both thresholds are 5.
        if (hero.spSword < _swordPointsNeed || hero.spDarkMagic < _darkMagicPointsNeed) {
            UI.current.Alert ("You need at least " + _swordPointsNeed.ToString () + " points in Swords and Dark Magic to cast " + name);
            return false;
        }

        if (SpellWeaponEquippedAny (spellWeapons) == false) {
            UI.current.Alert ("Equipped sword or broadsword required to cast " + name);
            return false;
        }

        if (CommonChecks () != true) {
            return false;
        }
       
        return true;
    }

    public override void Cast ()
    {
        // Cooldowns start before the target is resolved, so a swing at empty air still costs the
        // cooldown.
        TriggerCooldown ();
        TriggerGlobalCooldown ();
        // MeleeSelect runs only when no target is set. If target is still null afterwards, the
        // swing goes out as animation only.
        if (target == null) {
            MeleeSelect ();
        }

        if (target != null) {
            // A target out of range gets only the animation message sent to the server, not a
            // targeted cast.
            if (InRange (target, true)) {
                SendTargetedCastToServer ();
            } else {
                SendAnimationOnlyToServer ();
            }
        } else {
            SendAnimationOnlyToServer ();
        }
        // The local effect is spawned after all three branches, so the swing is visible on the
        // client whether or not it connects.
        SetSpellEffectStats ();
        CastOnClient (true);
    }

    public override void CastOnClient (bool heros)
    {
        GameObject temp = (GameObject)GameObject.Instantiate (SpellTypes.current.GetSpellEffect (spellTypeID),
                              new Vector2 (source.transform.position.x, source.transform.position.y), Quaternion.identity);
        ScytheEffect script = temp.GetComponent<ScytheEffect> ();

        script.spell = this;
        script.heros = heros;
        script.source = source;
        script.target = target;
    }

    public override float CalculateDamage ()
    {
        bool primarySword = false;
        Item primaryWeapon = Hero.current.primaryWeapon;
        Item secondaryWeapon = Hero.current.secondaryWeapon;

        // The 0.8 primary weight and a 0.4 secondary weight are used here. A sword in the secondary
        // slot alone counts at the primary weight.
        if (primaryWeapon != null) {
            if (primaryWeapon.IsSword () || primaryWeapon.IsBroadSword ()) {
                damage += (primaryWeapon.damage * _primaryWeight);
                primarySword = true;
            }
        } 

        if (secondaryWeapon != null) {
            if (secondaryWeapon.IsSword () || secondaryWeapon.IsBroadSword ()) {
                if (primarySword) {
                    damage += (secondaryWeapon.damage * _secondaryWeight);
                } else {
                    damage += (secondaryWeapon.damage * _primaryWeight);
                }
            }
        }

        // Scaling uses spSword only, so Dark Magic points gate the spell but don't raise its
        // damage. Example: a lone 30 sword in the second hand gives 24 before scaling, and Floor
        // removes any fraction after scaling.
        damage *= 1f + Hero.current.spSword * _dmgHealPerSP;
        damage = Mathf.Floor (damage);
        return damage;
    }

    /// <summary>
    /// The tooltip applies the 0.8 primary weight, as CalculateDamage does. Example: a 50
    /// sword plus a 30 sword with no skill points gives 40 + 12 = 52.
    /// </summary>
    public static float SpellInfoDamage (int skillPoints)
    {
        bool primarySword = false;
        float damage = 0f;
        if (Hero.current.primaryWeapon != null) {
            Item primaryWeapon = Hero.current.primaryWeapon;
            if (primaryWeapon.IsSword () || primaryWeapon.IsBroadSword ()) {
                primarySword = true;
                damage += (primaryWeapon.damage * _primaryWeight);
            }
        }
        if (Hero.current.secondaryWeapon != null) {
            Item secondaryWeapon = Hero.current.secondaryWeapon;
            if (secondaryWeapon.IsSword () || secondaryWeapon.IsBroadSword ()) {
                if (primarySword) {
                    damage += (secondaryWeapon.damage * _secondaryWeight);
                } else {
                    damage += (secondaryWeapon.damage * _primaryWeight);
                }
            }
        }
        // Same scaling as CalculateDamage, but with the passed-in point count instead of the
        // hero's Sword points.
        damage *= 1f + skillPoints * _dmgHealPerSP;
        return Mathf.Floor (damage);
    }
}
