/*
 * Implements a ranged weapon skill that needs 15 Marksmanship points and a pistol, rifle or bow in
 * either hand. CanCast checks the points, the weapon, the shared checks and range to the hero's
 * selected object. Cast acts only while a target is still set: it notifies the server, spawns the
 * effect at the caster and starts the cooldowns. CalculateDamage sums the bow and gun damage of
 * both hands and scales it by Marksmanship points. SpellInfoDamage repeats that sum from zero for
 * a given point count.
 */
using System.Collections.Generic;
using UnityEngine;


public class ScatterShot : Spell
{
    public const int _spellTypeID = 19;
    public const float _baseRange = 4f;
    public const float _cooldownMax = 6f;

    public const int _skillPointsNeeded = 15;
    public const float _secondaryWeight = 0.5f;
    public const float _primaryAoEWeight = 0.5f;
    public const float _secondaryAoEWeight = 0.25f;


    public const float _baseDuration = 0f;
    public const string _description = "Shoot 1st, ask questions later. \n"
        + "    Deals 100% weapon damage of 1st bow/gun equipped, 50% of 2nd if equipped to target. "
        + "Deals 50% primary and 25% secondary to all targets within 5m and 90 degrees. "
        + "Cooldown is double the average of all equipped bows and guns.";

    public ScatterShot ()
    {
        range = _baseRange;
        name = "ScatterShot";

        playerToEnemy = true;

        spellTypeID = _spellTypeID;
        cooldownID = _spellTypeID;

        isMagic = false;
        isPhysical = true;

        damages = true;
        heals = false;
        isWeaponSkill = true;

        description = _description;

        skillPointsNeeded = _skillPointsNeeded;

        doTDuration = _baseDuration;

        spellClasses = new int[]{ 3 };
        spellWeapons = new List<int> ();
        spellWeapons.Add ((int)Item.SubType.pistol);
        spellWeapons.Add ((int)Item.SubType.rifle);
        spellWeapons.Add ((int)Item.SubType.bow);
    }

    public override bool CanCast (Hero hero)
    {
        if (hero.spMarksmanship < _skillPointsNeeded) {
            UI.current.Alert ("You need at least " + _skillPointsNeeded.ToString () + " points in Bows & Guns to cast Scatter Shot");
            return false;
        }

        // The subtype list built in the constructor (pistol, rifle, bow) is what this check
        // matches against.
        if (SpellWeaponEquippedAny (spellWeapons) == false) {
            UI.current.Alert ("Equipped pistol, rifle, or bow required to cast " + name);
            return false;
        }

        if (CommonChecks () != true) {
            return false;
        }

        if (InRange (Hero.current.selectedGameObject, true) != true) {
            return false;
        }

        return true;
    }

    public override void Cast ()
    {
        // If the target is gone by now, nothing is sent and no cooldown starts, so the player can
        // try again at once.
        if (target != null) {
            SendTargetedCastToServer ();
            SetSpellEffectStats ();
            CastOnClient (true);
            TriggerCooldown ();
            TriggerGlobalCooldown ();
        } else {
            Debug.Log ("ScatterShot->Cast: Target already died");
        }
    }

    public override void CastOnClient (bool heros)
    {
        GameObject temp = (GameObject)GameObject.Instantiate (SpellTypes.current.GetSpellEffect (spellTypeID), new Vector2 (source.transform.position.x, source.transform.position.y), Quaternion.identity);
        ScatterShotEffect script = temp.GetComponent<ScatterShotEffect> ();

        script.spell = this;
        script.heros = heros;
        script.source = source;
        script.target = target;
    }

    public override float CalculateDamage ()
    {
        bool primaryGun = false;
        Item primaryWeapon = Hero.current.primaryWeapon;
        Item secondaryWeapon = Hero.current.secondaryWeapon;

        // The first hand counts at full damage only when it holds a bow or gun. Otherwise the
        // second hand may take the full share instead.
        if (primaryWeapon != null && primaryWeapon.IsBowOrGun ()) {
            damage += primaryWeapon.damage;
            primaryGun = true;
        } 

        if (secondaryWeapon != null && secondaryWeapon.IsBowOrGun ()) {
            if (primaryGun) {
                // Example: a 40 bow in the first hand and a 20 pistol in the second add 40 + 10 =
                // 50 before skill scaling.
                damage += (secondaryWeapon.damage * _secondaryWeight);
            } else {
                // With no ranged weapon in the first hand, a 20 pistol in the second hand counts
                // in full, giving 20.
                damage += secondaryWeapon.damage;
            }
        }

        // The sum is multiplied by 1 plus Marksmanship points times the inherited _dmgHealPerSP.
        // Floor then drops any fraction.
        damage *= 1f + Hero.current.spMarksmanship * _dmgHealPerSP;
        damage = Mathf.Floor (damage);
        return damage;
    }

    public static float SpellInfoDamage (int skillPoints)
    {
        bool primaryGun = false;
        // Starts from zero, while CalculateDamage adds onto the damage field. It takes skill
        // points as an argument so a preview can show other point levels.
        float damage = 0f;
        if (Hero.current.primaryWeapon != null) {
            Item primaryWeapon = Hero.current.primaryWeapon;
            if (primaryWeapon.IsBowOrGun ()) {
                primaryGun = true;
                damage += primaryWeapon.damage;
            }
        } 

        if (Hero.current.secondaryWeapon != null) {
            Item secondaryWeapon = Hero.current.secondaryWeapon;
            if (secondaryWeapon.IsBowOrGun ()) {
                if (primaryGun) {
                    damage += (secondaryWeapon.damage * _secondaryWeight);
                } else {
                    damage += secondaryWeapon.damage;
                }
            }
        }

        damage *= 1f + skillPoints * _dmgHealPerSP;
        return Mathf.Floor (damage);
    }
}
