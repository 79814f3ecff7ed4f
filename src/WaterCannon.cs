using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Ranged weapon skill. Its damage comes from the equipped bow or gun, not from a fixed base.
/// </summary>
public class WaterCannon : Spell
{
    public const int _spellTypeID = 226;
    public const float _baseRange = 10;
    public const int _waterPointsNeeded = 5;
    public const int _marksmanshipPointsNeeded = 5;
    public const float _primaryWeight = 0.6f;
    public const float _secondaryWeight = 0.3f;
    public const float _speed = 20;
    public const float _cooldownMultiplier = 3;
    public const string _description = "Soakin' time! Deals 60% primary, 30% secondary pistol/rifle/bow damage to target. Pushes target, targets between caster and target, and all targets within 3m of target.\n\tRequires equipped pistol or rifle.";


    public WaterCannon()
    {
        range = _baseRange;
        name = "Water Cannon";
        playerToEnemy = true;
        spellTypeID = _spellTypeID;
        // Cooldown slot 16 rather than this spell's type ID. Any spell with the same cooldownID
        // reads the same cooldown.
        cooldownID = 16;
        speed = WaterCannon._speed;
        isMagic = true;
        isPhysical = false;
        dotMagic = true;
        damages = true;
        heals = false;
        description = WaterCannon._description;
        isWeaponSkill = true;
        spellClasses = new int[] { 3,6 }; // mage3, ranger6
        spellWeapons = new List<int> { 16, 17, 15 }; // bow, pistol, rifle
    }

    public override bool CanCast(Hero hero)
    {
        // Does hero have the appropriate skill points
        if (hero.spMarksmanship < _marksmanshipPointsNeeded || hero.spWater < _waterPointsNeeded)
        {
            UI.current.Alert("You need at least 5 points in Marksmanship and Water to cast " + name);
            return false;
        }

        if (!SpellWeaponEquippedAny(spellWeapons))
        {
            UI.current.Alert("Equipped pistol, rifle, or bow required to cast " + name);
            return false;
        }

        if (!CommonChecks()) return false;
        // Range is measured to the hero's current selection.
        if (!InRange(Hero.current.selectedGameObject, true)) return false;

        return true;
    }


    public override void Cast()
    {
        // Verify selection still valid
        // Keeping away from null targets permits auto targeting below
        // Actionbar updates targets right before cast, so reliable way
        // to ensure we don't select a target which died between click and flight section
        if (target != null)
        {
            // Everything runs only when a target exists, so a cast at a target that has already
            // died starts no cooldown.
            SendTargetedCastToServer();

            SetSpellEffectStats();
            CastOnClient(heros: true);

            TriggerCooldown();
            TriggerGlobalCooldown();
            // Get new spellId for next attack
            Hero.current.GetNextSpellId();
        }
        else
        {
            Debug.Log("WaterCannon->Cast: Target already died");
        }
    }

    public override void CastOnClient(bool heros)
    {
        // Instantiate spell at center of mass of source
        GameObject waterCannonEffectGO = GameObject.Instantiate(SpellTypes.current.GetSpellEffect(spellTypeID), new Vector2(source.transform.position.x, source.transform.position.y), Quaternion.identity) as GameObject;
        WaterCannonEffect spellScript = waterCannonEffectGO.GetComponent<WaterCannonEffect>();

        // Pass relevant information to spell behavior
        spellScript.isFirst = true;
        spellScript.spell = this;
        spellScript.heros = heros;
        spellScript.effectOnHit = effectOnHit;
        spellScript.source = source;
        spellScript.target = target;
        spellScript.speed = speed;
    }

    /// <summary>
    /// Takes 60% of the first bow or gun found, checking primary first, plus 30% of the second. A
    /// lone bow or gun in the secondary slot gets the 60% weight. For example, primary 20 and
    /// secondary 10 give 12 + 3 = 15.
    /// </summary>
    public override float CalculateDamage()
    {
        bool foundPrimary = false;

        if (Hero.current.primaryWeapon != null && Hero.current.primaryWeapon.IsBowOrGun())
        {
            damage = Hero.current.primaryWeapon.damage * _primaryWeight;
            foundPrimary = true;
        }

        if (Hero.current.secondaryWeapon != null && Hero.current.secondaryWeapon.IsBowOrGun())
        {
            if (foundPrimary)
            {
                // Found primary, this weapon is 2nd
                damage += Hero.current.secondaryWeapon.damage * _secondaryWeight;
            }
            else
            {
                // This is 1st
                damage += Hero.current.secondaryWeapon.damage * _primaryWeight;
            }
        }

        // Apply marksanship and water boosts
        float spellMod = ((Hero.current.spMarksmanship * _dmgHealPerSP) + (Hero.current.spWater * _dmgHealPerSP)) / 2; // projected damage
        damage *= 1 + spellMod; // 1 + n -> spellmod +n %
        // Fractions are dropped. For example, 15 * 1.2 = 18.
        damage = Mathf.Floor(damage);

        return damage;

    }


    /// <summary>
    /// Tooltip preview with the same weighting. Both skills are taken as skillPoints, so the mod
    /// reduces to skillPoints * _dmgHealPerSP. It starts from 0, so with no bow or gun it returns
    /// 0.
    /// </summary>
    public static float SpellInfoDamage(int skillPoints)
    {
        bool foundPrimary = false;

        float damage = 0;
        if (Hero.current.primaryWeapon != null && Hero.current.primaryWeapon.IsBowOrGun())
        {
            damage = Hero.current.primaryWeapon.damage * _primaryWeight;
            foundPrimary = true;
        }

        if (Hero.current.secondaryWeapon != null && Hero.current.secondaryWeapon.IsBowOrGun())
        {
            if (foundPrimary)
            {
                // Found primary, this weapon is 2nd
                damage += Hero.current.secondaryWeapon.damage * _secondaryWeight;
            }
            else
            {
                // This is 1st
                damage += Hero.current.secondaryWeapon.damage * _primaryWeight;
            }
        }

        // Apply skill point boosts
        float spMod = ((skillPoints * _dmgHealPerSP) + (skillPoints * _dmgHealPerSP)) / 2; // projected damage
        damage *= 1 + spMod; // 1 + n -> spellmod +n %
        damage = Mathf.Floor(damage);

        return damage;
    }

}
