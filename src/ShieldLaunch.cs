/*
 * Implements a thrown-shield attack for heroes with 5 Shield points, 5 Marksmanship points, a
 * shield and a pistol, rifle or bow. CanCast builds the two subtype lists and checks them
 * together, then runs the common checks and the range check to the selected object. If the target
 * still exists, Cast informs the server, spawns an effect that carries effectOnHit, starts the
 * cooldowns and requests the hero's next spell ID. Damage is half of a single ranged weapon's
 * damage, scaled by Marksmanship points, and SpellInfoStun previews how stun time grows with
 * Shield points.
 */
using System.Collections.Generic;
using UnityEngine;


public class ShieldLaunch : Spell
{
    public const int _spellTypeID = 210;
    public const float _baseRange = 10f;
    public const int _shieldPointsNeeded = 5;
    public const int _marksmanshipPointsNeeded = 5;
    public const float _stunDuration = 2f;
    public const float _baseCooldownMax = 14.9f;
    public const float _primaryWeight = 0.5f;
    public const float _percentIncreasePerSkill = 0.05f;
    public const float _speed = 20f;

    public const string _description = "Catch this! Launch your shield at your foe. "
        + "Range 10m. Deals 50% equipped dagger damage then "
        + "stuns for 2-3 seconds.";

    public ShieldLaunch ()
    {
        range = _baseRange;
        name = "Shield Launch";

        playerToEnemy = true;

        spellTypeID = _spellTypeID;
        // ShieldSmash uses 8 as both its type ID and its cooldownID, so both spells report under
        // cooldown ID 8.
        cooldownID = 8;
        cooldownMax = _baseCooldownMax;
        speed = _speed;

        isMagic = true;
        isPhysical = false;
        dotMagic = true;

        damages = true;
        heals = false;

        description = _description;

        spellClasses = new int[]{ 1, 3 };
    }

    public override bool CanCast (Hero hero)
    {
        if (hero.spShield < _shieldPointsNeeded || hero.spMarksmanship < _marksmanshipPointsNeeded) {
            UI.current.Alert ("You need at least " + _shieldPointsNeeded.ToString () + " points in Shields and Marksmanship to cast " + name);
            return false;
        }

        List<int> rangedWeapon = new List<int> ();
        rangedWeapon.Add ((int)Item.SubType.pistol);
        rangedWeapon.Add ((int)Item.SubType.rifle);
        rangedWeapon.Add ((int)Item.SubType.bow);

        List<int> shields = new List<int> ();
        shields.Add ((int)Item.SubType.shield);

        // The ranged list and the shield list are passed as separate groups. The alert mentions
        // only a pistol, but the ranged list also holds rifle and bow.
        if (SpellWeaponEquippedBoth (rangedWeapon, shields) == false) {
            UI.current.Alert ("Equipped shield and pistol required to cast " + name);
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
        if (target != null) {
            SendTargetedCastToServer ();
            SetSpellEffectStats ();
            CastOnClient (true);
            TriggerCooldown ();
            TriggerGlobalCooldown ();
            // Runs last, after the cast has been sent, the effect spawned and the cooldowns
            // started.
            Hero.current.GetNextSpellId ();
        } else {
            Debug.Log ("ShieldLaunch->Cast: Target already died");
        }
    }

    public override void CastOnClient (bool heros)
    {
        GameObject temp = (GameObject)GameObject.Instantiate (SpellTypes.current.GetSpellEffect (spellTypeID), new Vector2 (source.transform.position.x, source.transform.position.y), Quaternion.identity);
        ShieldLaunchEffect script = temp.GetComponent<ShieldLaunchEffect> ();

        script.spell = this;
        script.heros = heros;
        script.effectOnHit = effectOnHit;
        script.source = source;
        script.target = target;
    }

    public override float CalculateDamage ()
    {
        Item primaryWeapon = Hero.current.primaryWeapon;
        Item secondaryWeapon = Hero.current.secondaryWeapon;

        // Only one weapon counts: the first hand if it holds a bow or gun, otherwise the second.
        // Example: a shield in the first hand and a 40 pistol in the second give 20 before
        // scaling.
        if (primaryWeapon != null && primaryWeapon.IsBowOrGun ()) {
            damage += (primaryWeapon.damage * _primaryWeight);
        } else if (secondaryWeapon != null && secondaryWeapon.IsBowOrGun ()) {
            damage += (secondaryWeapon.damage * _primaryWeight);
        }

        damage *= 1f + Hero.current.spMarksmanship * _dmgHealPerSP;
        damage = Mathf.Floor (damage);
        return damage;
    }

    public static float SpellInfoDamage (int skillPoints)
    {
        float damage = 0f;
        if (Hero.current.primaryWeapon != null && Hero.current.primaryWeapon.IsBowOrGun ()) {
            damage += (Hero.current.primaryWeapon.damage * _primaryWeight);

        } else if (Hero.current.secondaryWeapon != null && Hero.current.secondaryWeapon.IsBowOrGun ()) {
            damage += (Hero.current.secondaryWeapon.damage * _primaryWeight);
        }
        damage *= 1f + skillPoints * _dmgHealPerSP;
        return Mathf.Floor (damage);
    }

    public static float SpellInfoStun (int skillPoints)
    {
        // Example: 5 Shield points give Floor(2 * 1) = 2 s, 15 points give 3 s and 25 points give
        // 4 s. _shieldPointsNeeded is the zero point of the scaling.
        return Mathf.Floor (_stunDuration * (1f + (skillPoints - _shieldPointsNeeded) * _percentIncreasePerSkill));
    }
}
