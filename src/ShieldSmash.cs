/*
 * Implements a shield bash that needs 10 Shield points and an equipped shield, with a fixed base
 * hit of 50. CanCast runs MeleeSelect when no target is set and then checks range to the hero's
 * selected object. Cast starts the cooldowns, sends a targeted cast only when a target is present
 * and in range, and spawns the local effect either way. SpellInfoDuration previews the stun length
 * for a given number of Shield points.
 */
using System.Collections.Generic;
using UnityEngine;


public class ShieldSmash : Spell
{
    public const int _spellTypeID = 8;
    public const float _baseRange = 2f;
    public const float _cooldownMax = 15f;

    public const int _skillPointsNeeded = 10;
    public const float _durationIncreasePerSkill = 0.05f;
    public const float _baseHitDmg = 50f;
    public const float _stunDuration = 2f;

    public const string _description = "Smash your opponent with your shield, damaging and stunning them.\n"
        + "	Requires a shield be equipped";

    private Animator anim;
    private bool animSet;

    public ShieldSmash ()
    {
        range = _baseRange;
        name = "Shield Smash";

        playerToEnemy = true;

        spellTypeID = _spellTypeID;
        cooldownID = _spellTypeID;

        cooldownMax = _cooldownMax;
        meleeSelects = true;
        isMagic = false;
        isPhysical = true;
        isWeaponSkill = false;
        damages = true;
        heals = false;
        description = _description;
        skillPointsNeeded = _skillPointsNeeded;
        // The hit uses this flat 50, and CalculateDamage only floors it, with no skill scaling.
        damage = _baseHitDmg;
        spellClasses = new int[]{ 1 };
    }

    public override bool CanCast (Hero hero)
    {
        if (hero.spShield < _skillPointsNeeded) {
            UI.current.Alert ("You need at least " + _skillPointsNeeded.ToString () + " points in Sheilds to cast Shield Smash");
            return false;
        }

        List<int> shields = new List<int> ();
        shields.Add ((int)Item.SubType.shield);

        if (SpellWeaponEquippedAny (shields) == false) {
            UI.current.Alert ("Equipped shield required to cast " + name);
            return false;
        }

        if (CommonChecks () != true) {
            return false;
        }

        // MeleeSelect is called before the range check when no target is set, and only after the
        // shield and common checks have passed.
        if (target == null) {
            MeleeSelect ();
        }

        if (InRange (Hero.current.selectedGameObject, true) != true) {
            return false;
        }

        return true;
    }

    public override void Cast ()
    {
        TriggerCooldown ();
        TriggerGlobalCooldown ();
        // A smash with no target or an out-of-range target still costs both cooldowns and plays
        // the local effect, but nothing is sent to the server.
        if (target != null && InRange (target, true)) {
            SendTargetedCastToServer ();
        }
        SetSpellEffectStats ();
        CastOnClient (true);
    }

    public override void CastOnClient (bool heros)
    {
        GameObject temp = (GameObject)GameObject.Instantiate (SpellTypes.current.GetSpellEffect (spellTypeID),
                              new Vector2 (source.transform.position.x, source.transform.position.y), Quaternion.identity);
        ShieldSmashEffect script = temp.GetComponent<ShieldSmashEffect> ();

        script.spell = this;
        script.heros = heros;
        script.source = source;
        script.target = target;
    }

    public override float CalculateDamage ()
    {
        return Mathf.Floor (damage);
    }

    public static float SpellInfoDuration (int skillPoints)
    {
        // Example: 10 points give 2 s and 20 points give 3 s. 15 points give 2.5, which
        // Mathf.Round turns into 2 because .5 goes to the even integer.
        return Mathf.Round ((1f + _durationIncreasePerSkill * (skillPoints - _skillPointsNeeded)) * _stunDuration);
    }
}
