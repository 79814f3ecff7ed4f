/*
 * A self-cast Shield and Fire spell that needs a shield equipped. CanCast checks 5 points in each
 * school, a shield via SpellWeaponEquippedAny and CommonChecks. Cast starts cooldowns, targets the
 * caster, sends the cast and sets stats. It then writes spellDuration into the hero's heat-shield
 * duration and remaining time before spawning HeatShieldEffect. Those two hero fields carry the
 * 20-second timer; the effect itself receives no duration.
 */
using System.Collections.Generic;
using UnityEngine;
public class HeatShield : Spell
{
    #region Constant & Static Members
    public const int _spellTypeID           = 212;

    public const float _cooldownMax         = 10f;

    public const int _shieldPointsNeeded    = 5;
    public const int _firePointsNeeded      = 5;

    public const float _baseSpellDuration   = 20f;

    public const string _description =
    "Face the fire. While active, fire damage reduced by 25-50%. Also prevents burn. \n\tRequires shield eqipped.";
    #endregion

    #region CTOR
    public HeatShield()
    {
        this.name               = "Heat Shield";
        this.playerToEnemy      = false;
        this.playerToSelf       = true;
        this.playerToPlayer     = false;

        this.spellTypeID        = _spellTypeID;
        this.cooldownID         = _spellTypeID;
        this.cooldownMax        = _cooldownMax;
        // 20-second base, later copied into Hero.current.heatShieldDuration.
        this.spellDuration      = _baseSpellDuration;


        this.isMagic            = false;
        this.isPhysical         = false;
        this.isWeaponSkill      = false;
        this.damages            = false;
        this.heals              = false;
        this.description        = _description;
        this.spellClasses       = new int[] { (int)SpellClasses.shield, (int)SpellClasses.fire };
    }
    #endregion

    #region Casting methods
    public override bool CanCast( Hero hero )
    {
        if (hero.spShield < _shieldPointsNeeded || hero.spFire < _firePointsNeeded ) {
            UI.current.Alert( "You need at least 5 points in Shields and Fire to cast " + this.name );
            return false;
        }

        // A single-entry list holding shield type ID 20, built on each check.
        List<int> shieldIDs = new List<int>();
        shieldIDs.Add( 20 );   //Shield

        // Need shield equipped
        if ( !SpellWeaponEquippedAny( shieldIDs ) )
        {
            UI.current.Alert( "Equipped shield required to cast " + this.name );
            return false;
        }

        if ( !CommonChecks() ) {
            return false;
        }

        return true;
    }

    public override void Cast()
    {
        // Yourself
        this.TriggerCooldown();
        this.TriggerGlobalCooldown();

        // Just set target to yourself
        target = source;
        this.SendTargetedCastToServer();

        // SetSpellEffectStats runs before the hero timer is set. Both timer fields get the full
        // spellDuration, so remaining begins equal to the total.
        this.SetSpellEffectStats();

        // Set immunity time
        Hero.current.heatShieldDuration     = this.spellDuration;
        Hero.current.heatShieldRemaining    = this.spellDuration;

        // The effect is spawned only after the hero timers are set.
        this.CastOnClient( true );
    }

    public override void CastOnClient( bool heros )
    {
        GameObject effectPreFab = SpellTypes.current.GetSpellEffect( this.spellTypeID );
        GameObject effectObj = Object.Instantiate(effectPreFab, new Vector2( source.transform.position.x, source.transform.position.y ), Quaternion.identity );
        HeatShieldEffect effectScript = effectObj.GetComponent<HeatShieldEffect>();

        // Setup properties for this instance
        effectScript.spell          = this;
        effectScript.heros          = heros;
        effectScript.source         = this.source;
    }
    #endregion
}
