using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Melee area attack around the caster. All of its damage comes from equipped swords or
/// broadswords.
/// </summary>
public class Whirl : Spell
{
    public const int _spellTypeID = 3;
    public const float _baseRange = 2;
    public const float _cooldownMax = 3f;
    public const int _skillPointsNeeded = 10;
    public const float _secondaryWeight = 0.5f; // weight of secondary sword weapon damage reduction
    public const float _baseDuration = 0f;

    public const string _description = "Swing sword in a circle hitting all enemies within 2 meters.\n\tDeals 100% weapon damage of 1st sword equipped, 50% of 2nd if equpped.";

    Animator anim;
    bool animSet;

    public Whirl() : base()
    {
        range = _baseRange;
        name = "Whirl";
        playerToEnemy = true;
        spellTypeID = Whirl._spellTypeID;
        cooldownID = Whirl._spellTypeID;
        cooldownMax = _cooldownMax;
        meleeSelects = true; // autoselect within melee-like zone
        isMagic = false;
        isPhysical = true;
        isWeaponSkill = false;
        damages = true;
        heals = false;
        description = _description;
        skillPointsNeeded = _skillPointsNeeded;
        doTDuration = _baseDuration;
        spellClasses = new int[] { 0 };
        spellWeapons = new List<int> { 12, 13 }; // sword, broadsword
    }

    public override bool CanCast(Hero hero)
    {
        // Does hero have the appropriate skill points
        if (hero.spSword < _skillPointsNeeded)
        {
            UI.current.Alert("You need at least 10 points in Swords to cast Whirl");
            return false;
        }

        // Does hero have appropriate weapon equipped
        if (!SpellWeaponEquippedAny(spellWeapons))
        {
            UI.current.Alert("Equipped sword or broadsword required to cast " + name);
            return false;
        }

        // Is hero alive, spell learned, not global cooling down, etc?
        if (!CommonChecks()) return false;

        return true;
    }

    public override void Cast()
    {
        TriggerCooldown();
        TriggerGlobalCooldown();

        // Target self (user) for AoE effect
        if (target == null) MeleeSelect360();

        // Send Spell to server
        SendAoECastToServer();

        // Animate attack
        Animate();

        // Set stats
        SetSpellEffectStats();

        CastOnClient(heros: true);
    }

    public override void CastOnClient(bool heros)
    {
        // Instantiate spell at center of mass of source
        GameObject whirlEffectGO = GameObject.Instantiate(SpellTypes.current.GetSpellEffect(spellTypeID), new Vector2(source.transform.position.x, source.transform.position.y), Quaternion.identity) as GameObject;
        WhirlEffect spellScript = whirlEffectGO.GetComponent<WhirlEffect>();


        // Pass relevant information to spell behavior
        spellScript.spell = this;
        spellScript.heros = heros;
        spellScript.source = source;

        // Set Cast sorting layer relative to spellcaster
        SetLayer(source, whirlEffectGO);
        // The effect prefab needs a SpriteRenderer, because this log line reads it.
        Debug.Log(name +" cast to sorting layer + "+ whirlEffectGO.gameObject.GetComponent<SpriteRenderer>().sortingLayerName);
    }

    /// <summary>
    /// Damage = 100% 1st Sword equipped + 50% 2nd sword equipped + sword skill bonus
    /// </summary>
    public override float CalculateDamage()
    {
        bool foundOne = false;
        Item primaryWeapon = Hero.current.primaryWeapon;
        Item secondaryWeapon = Hero.current.secondaryWeapon;

        if (primaryWeapon != null)
        {
            if (primaryWeapon.IsSword() || primaryWeapon.IsBroadSword())
            {
                // First cached blade being sword or broadsword, save damage and note we have sword or bs
                damage += primaryWeapon.damage;
                foundOne = true;
            }

        }
        if (secondaryWeapon != null)
        {
            if (secondaryWeapon.IsSword() || secondaryWeapon.IsBroadSword())
            {
                if (foundOne) 
                {
                    // found primary, add 50% for secondary
                    damage += secondaryWeapon.damage * _secondaryWeight;
                }
                else
                {
                    // no primary, add 100% of secondary
                    damage += secondaryWeapon.damage;
                }
            }

        }

        // Apply sword stats
        damage *= 1 + (Hero.current.spSword * _dmgHealPerSP);

        damage = Mathf.Floor(damage);

        return damage;

    }

    public void Animate()
    {
    }


    /// <summary>
    /// Tooltip preview with the same weighting as CalculateDamage. It starts from 0, so with no
    /// sword equipped it returns 0.
    /// </summary>
    public static float SpellInfoDamage(int skillPoints)
    {
        bool foundOne = false;
        float damage = 0;

        if (Hero.current.primaryWeapon != null)
        {
            Item primaryWeapon = Hero.current.primaryWeapon;
            if (primaryWeapon.IsSword() || primaryWeapon.IsBroadSword())
            {
                foundOne = true;
                damage += primaryWeapon.damage;
            }
        }

        if (Hero.current.secondaryWeapon != null)
        {
            Item secondaryWeapon = Hero.current.secondaryWeapon;
            if (secondaryWeapon.IsSword() || secondaryWeapon.IsBroadSword())
            {
                if (foundOne)
                {
                    // found primary, add 50% for secondary
                    damage += secondaryWeapon.damage * _secondaryWeight;
                }
                else
                {
                    // no primary, add 100% of secondary
                    damage += secondaryWeapon.damage;
                }
            }
        }

        // Apply sword stats
        damage *= 1 + (Hero.current.spSword * _dmgHealPerSP);


        return Mathf.Floor(damage);
    }

}
