/*
 * Implements the basic ranged attack, which needs 1 Marksmanship point and a pistol, rifle or bow
 * in either hand. CanCast checks the points, the weapon, the shared checks and range to the
 * selected object. Cast acts only if the target still exists: it sends the cast, spawns the effect
 * at the caster and then starts both cooldowns. Damage is the full first bow or gun plus half a
 * second one, scaled by Marksmanship points and floored.
 */
using System.Collections.Generic;
using UnityEngine;


public class Shoot : Spell
{
    public const int _spellTypeID = 16;
    public const float _baseRange = 15f;
    public const float _cooldownMax = 0.5f;

    public const int _skillPointsNeeded = 1;
    public const float _secondaryWeight = 0.5f;
    public const float _baseDuration = 0f;
    public const string _description = "Basic ranged attack.\n"
        + "	Deals 100% weapon damage of 1st bow/gun equipped, 50% of 2nd if equpped.\n"
        + "	Cooldown is the average of all equipped bows and guns.";

    public Shoot ()
    {
        range = _baseRange;
        name = "Shoot";

        playerToEnemy = true;

        spellTypeID = _spellTypeID;
        cooldownID = _spellTypeID;
        cooldownMax = _cooldownMax;

        isMagic = false;
        isPhysical = true;
        isWeaponSkill = true;

        damages = true;
        heals = false;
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
            UI.current.Alert ("You need at least " + _skillPointsNeeded.ToString () + " point in Marksmanship to cast Shoot");
            return false;
        }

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
        // If the target is lost by this point, the server call and the cooldowns are skipped, so
        // nothing is spent.
        if (target != null) {
            SendTargetedCastToServer ();
            SetSpellEffectStats ();
            CastOnClient (true);
            // Cooldowns start only after the effect has spawned, the reverse of Scythe, which
            // triggers them first.
            TriggerCooldown ();
            TriggerGlobalCooldown ();
        } else {
            Debug.Log ("Shoot->Cast: Target already died");
        }
    }

    public override void CastOnClient (bool heros)
    {
        GameObject temp = (GameObject)GameObject.Instantiate (SpellTypes.current.GetSpellEffect (spellTypeID), new Vector2 (source.transform.position.x, source.transform.position.y), Quaternion.identity);
        ShootEffect script = temp.GetComponent<ShootEffect> ();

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

        // Example: a 60 rifle first and a 30 bow second give 60 + 15 = 75 before scaling. With a
        // sword instead of the rifle, the bow counts its full 30.
        if (primaryWeapon != null && primaryWeapon.IsBowOrGun ()) {
            damage += primaryWeapon.damage;
            primaryGun = true;
        } 

        if (secondaryWeapon != null && secondaryWeapon.IsBowOrGun ()) {
            if (primaryGun) {
                damage += (secondaryWeapon.damage * _secondaryWeight);
            } else {
                damage += secondaryWeapon.damage;
            }
        }

        // Multiplies by 1 + spMarksmanship * _dmgHealPerSP, then floors. The weapon sum is added
        // to the current damage field value.
        damage *= 1f + Hero.current.spMarksmanship * _dmgHealPerSP;
        damage = Mathf.Floor (damage);
        return damage;
    }

    public static float SpellInfoDamage (int skillPoints)
    {
        bool primaryGun = false;
        // Starts from zero and takes the point count as an argument, so the preview depends on
        // neither the damage field nor the hero's current Marksmanship.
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
