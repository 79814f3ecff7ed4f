/*
 * Defines Called Shot, a ranged weapon skill gated on Marksmanship and Charisma. CanCast checks
 * skill points, an equipped pistol, rifle or bow, the base checks and range to the selected
 * object, and stops at the first failure. Cast starts both cooldowns, sends a targeted cast, sets
 * stats and spawns the effect at the caster with the target attached. Damage is weighted by the
 * equipped ranged weapons and scaled by Marksmanship, both for the live value and for the
 * info-panel preview.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Same weapon rules and Shoot cooldown ID as Boom Stick, with Charisma in place of Dark Magic.
/// </summary>
public class CalledShot : Spell {

    public const int _spellTypeID = 229;
    public const float _baseRange = 15.0f;
    public const int _marksmanshipPointsNeeded = 5;
    public const int _charismaPointsNeeded = 5;
    public const float _primaryWeight = 0.8f;
    public const float _secondaryWeight = 0.4f;
    
    public const string _description =
        "Called it!\n\tDeals 80% primary weapon damage, 40% of secondary to target. 20% chance on hit to increase damage of allies within 5m of caster and target by 15% for 5s.\n\tMust have pistol, rifle, or bow equipped.\n\tCooldown is the average of all marksmanship weapons.";
    
    public CalledShot() : base()
    {
        this.range = CalledShot._baseRange;
        this.name = "Called Shot";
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

        this.spellClasses = new int[] {(int)SpellClasses.marksmanship, (int)SpellClasses.charisma};
        this.spellWeapons = new List<int>
        { (int)Item.SubType.pistol, (int)Item.SubType.rifle, (int)Item.SubType.bow}; 
    }
    
    public override bool CanCast(Hero hero)
    {
        // Falling short in either school is enough to refuse the cast.
        if (hero.spMarksmanship < _marksmanshipPointsNeeded || hero.spCharisma < _charismaPointsNeeded)
        {
            UI.current.Alert("You need at least "+_marksmanshipPointsNeeded+" points in Marksmanship and Charisma to cast " + name);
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
    
    /// <summary>
    /// Unlike Boom Stick, Cast has no null or range check and always sends the targeted cast; the
    /// range test happens only in CanCast.
    /// </summary>
    public override void Cast()
    {
        this.TriggerCooldown();
        this.TriggerGlobalCooldown();
        this.SendTargetedCastToServer();        
        this.SetSpellEffectStats();
        this.CastOnClient(true);
    }
    
    public override void CastOnClient(bool heros)
    {
        GameObject obj = (GameObject)MonoBehaviour.Instantiate(SpellTypes.current.GetSpellEffect(this.spellTypeID),
            (Vector2)new Vector2(this.source.transform.position.x, this.source.transform.position.y), Quaternion.identity);
        CalledShotEffect effect = obj.GetComponent<CalledShotEffect>();
        effect.spell = this;
        effect.heros = heros;
        effect.source = this.source;
        effect.target = this.target;
    }

    public override float CalculateDamage()
    {
        // CalculateWeaponDamage receives 0.8 for the first allowed weapon and 0.4 for a second. A
        // weighted total of 30 then becomes 30 × (1 + points × _dmgHealPerSP) before flooring.
        this.damage = CalculateWeaponDamage(_primaryWeight, _secondaryWeight, this.spellWeapons);
        this.damage *= (1 + Hero.current.spMarksmanship * _dmgHealPerSP);
        this.damage = Mathf.Floor(this.damage);

        return this.damage;
    }

    /// <summary>
    /// Preview for a given point count. A bow or gun in the primary slot counts at 0.8. The
    /// secondary counts at 0.4 if the primary also counted, otherwise at 0.8. A rifle of 25 alone
    /// gives 20 before the skill multiplier and flooring.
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
