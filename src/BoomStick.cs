/*
 * Defines Boom Stick, a ranged weapon skill that needs both Marksmanship and Dark Magic. CanCast
 * checks skill points, an equipped pistol, rifle or bow, the base checks and range, in that order.
 * Cast starts the shared cooldowns first. It then sends the server either a full targeted cast or
 * only the animation, depending on range, and always spawns the client effect. CalculateDamage
 * weights the equipped ranged weapons and scales by Marksmanship; SpellInfoDamage gives an
 * estimate of it for the info panel from a given point count.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Ranged weapon skill. It shares the Shoot cooldown ID with other Marksmanship weapon skills
/// instead of having its own.
/// </summary>
public class BoomStick : Spell {

    public const int _spellTypeID = 228;
    public const float _baseRange = 15.0f;
    public const int _marksmanshipPointsNeeded = 5;
    public const int _darkMagicPointsNeeded = 5;
    public const float _primaryWeight = 0.8f;
    public const float _secondaryWeight = 0.4f;
    
    public const string _description =
        "No weapon fills your enemies with dread like the Boom Stick!\n\tDeals 80% primary weapon damage, 40% of secondary to target. All enemies within 90 degrees are dreaded for 10.\n\tMust have pistol, rifle, or bow equipped.\n\tCooldown is the average of all marksmanship weapons.";
    
    public BoomStick() : base()
    {
        this.range = BoomStick._baseRange;
        this.name = "Boom Stick";
        this.playerToEnemy = true;
        this.spellTypeID = _spellTypeID;
        this.cooldownID = Shoot._spellTypeID;
        this.meleeSelects = true;

        this.isMagic = false;
        this.isPhysical = true;
        this.isWeaponSkill = true;

        this.damages = true;
        this.heals = false;

        this.description = _description;

        this.spellClasses = new int[] {(int)SpellClasses.marksmanship, (int)SpellClasses.darkMagic};
        this.spellWeapons = new List<int>
        { (int)Item.SubType.pistol, (int)Item.SubType.rifle, (int)Item.SubType.bow}; 
    }
    
    public override bool CanCast(Hero hero)
    {
        if (hero.spMarksmanship < _marksmanshipPointsNeeded || hero.spDarkMagic < _darkMagicPointsNeeded)
        {
            UI.current.Alert("You need at least " + _marksmanshipPointsNeeded +" points in Marksmanship and Dark Magic to cast " + name);
            return false;
        }

        if (!SpellWeaponEquippedAny(spellWeapons))
        {
            UI.current.Alert("Equipped pistol, rifle, or bow required to cast " + name);
            return false;
        }

        if (!CommonChecks()) { return false; }
        if (!InRange(Hero.current.selectedGameObject, true)) { return false; }

        return true;
    }
    
    public override void Cast()
    {
        // The cooldowns start before the target checks, so they apply even when the target is gone
        // or out of range.
        this.TriggerCooldown();
        this.TriggerGlobalCooldown();
        if (this.target != null)
        {
            // Range is checked again at cast time. In range sends the targeted cast, and out of
            // range sends only the animation. With a null target the server gets neither, yet the
            // client effect still spawns.
            if (InRange(target, true)){this.SendTargetedCastToServer();}
            else{ this.SendAnimationOnlyToServer();}
         }
        this.SetSpellEffectStats();
        this.CastOnClient(true);
    }
    
    public override void CastOnClient(bool heros)
    {
        GameObject obj = (GameObject)MonoBehaviour.Instantiate(SpellTypes.current.GetSpellEffect(this.spellTypeID),
            (Vector2)new Vector2(this.source.transform.position.x, this.source.transform.position.y), Quaternion.identity);
        BoomStickEffect effect = obj.GetComponent<BoomStickEffect>();
        effect.spell = this;
        effect.heros = heros;
        effect.source = this.source;
        effect.target = this.target;
    }

    public override float CalculateDamage()
    {
        // CalculateWeaponDamage receives the 0.8 and 0.4 weights and the allowed subtypes. Its
        // result is multiplied by 1 + Marksmanship points × _dmgHealPerSP and then floored.
        this.damage = CalculateWeaponDamage(_primaryWeight, _secondaryWeight, this.spellWeapons);
        this.damage *= (1 + Hero.current.spMarksmanship * _dmgHealPerSP);
        this.damage = Mathf.Floor(this.damage);

        return this.damage;
    }

    /// <summary>
    /// The first qualifying weapon gets the 0.8 weight and a second one gets 0.4. A primary of 20
    /// and a secondary of 10 give 16 + 4 = 20. If only the secondary qualifies it gets 0.8, so a 10
    /// gives 8. The sum is scaled by the given skill points, not the hero's, and then floored.
    /// </summary>
    public static float SpellInfoDamage(int skillPoints)
    {
        bool haveWeap = false;
        float tmpDmg = 0;
        if (Hero.current.primaryWeapon != null)
        {
            Item tmp = Hero.current.primaryWeapon;
            if (tmp.IsBowOrGun())
            {
                haveWeap = true;
                tmpDmg += tmp.damage * _primaryWeight;
            }
        }
        if (Hero.current.secondaryWeapon != null)
        {
            Item tmp = Hero.current.secondaryWeapon;
            if (tmp.IsBowOrGun())
            {
                if (haveWeap) { tmpDmg += tmp.damage * _secondaryWeight; }
                else { tmpDmg += tmp.damage * _primaryWeight; }
            }
        }

        tmpDmg *= (1 + skillPoints * _dmgHealPerSP);
        return Mathf.Floor(tmpDmg);
    }
}
