/*
 * A ranged Fire and Marksmanship weapon skill. CanCast requires skill points, an equipped pistol,
 * rifle or bow, CommonChecks and range to the hero's selected object. Cast then sends the targeted
 * cast to the server, applies effect stats, spawns the client effect and starts cooldowns.
 * CastOnClient spawns the effect prefab at the caster and gives it the spell, source, target and
 * travel speed. CalculateDamage weights the first equipped bow or gun slot at 60% and a second at
 * 30%. SpellInfoDamage repeats that formula for the UI, using one skill-point count for both
 * schools.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlameThrower : Spell
{
    #region Constant & Static Members
    /// <summary>
    /// Identifies the spell type; CastOnClient passes it to SpellTypes.current.GetSpellEffect to
    /// pick the effect prefab.
    /// </summary>
    public const int _spellTypeID           = 225;
    public const float _baseRange           = 10f;
    public const int _firePointsNeeded      = 5;
    public const int _marksmanshipPointsNeeded = 5;
    /// <summary>
    /// The first bow or gun slot found counts at 60%. A second one counts at 30% only when the
    /// first share is already taken.
    /// </summary>
    public const float _primaryWeight       = 0.6f;
    public const float _secondaryWeight     = 0.3f;
    public const float _speed               = 20;
    public const float _cooldownMultiplier  = 3f;
    public const string _description =
    "It burns, it burns! Deals 60% primary, 30% secondary pistol/rifle/bow damage to target. " +
    "Burns target, targets between caster and target, and all targets within 3m of target.\n" +
    "\tRequires equipped pistol or rifle.";
    #endregion

    #region CTOR
    public FlameThrower()
    {
        range                   = _baseRange;
        this.name               = "Flame Thrower";
        this.playerToEnemy      = true;
        this.spellTypeID        = _spellTypeID;
        // Uses the fixed cooldown slot 16 instead of _spellTypeID, unlike the spells here that key
        // their cooldown by type.
        this.cooldownID         = 16;
        this.speed              = _speed;
        this.isMagic            = true;
        this.isPhysical         = false;
        this.dotMagic           = true;
        this.damages            = true;
        this.heals              = false;
        this.description        = _description;
        this.isWeaponSkill      = true;
        this.spellClasses       = new int[] { (int)SpellClasses.marksmanship, (int)SpellClasses.fire };
        // Weapon type IDs accepted by SpellWeaponEquippedAny in CanCast; GrapplingHook labels the
        // same three IDs as pistol, rifle and bow.
        this.spellWeapons       = new List<int>(){16,17,15};
    }
    #endregion

    #region Casting methods
    public override bool CanCast( Hero hero )
    {
        // Both schools must reach 5 points. Falling short in either shows one combined alert and
        // stops before the weapon, common and range checks.
        if (hero.spMarksmanship < _marksmanshipPointsNeeded || hero.spFire < _firePointsNeeded ) {
            UI.current.Alert( "You need at least 5 points in Marksmanship and Fire to cast " + this.name );
            return false;
        }

        // Need pistol/rifle/bow
        if ( !SpellWeaponEquippedAny( this.spellWeapons ) )
        {
            UI.current.Alert( "Equipped pistol, rifle, or bow required to cast " + this.name );
            return false;
        }

        // Checks run in order: skill points, equipped weapon, CommonChecks, then a client-side
        // range test against the hero's selected object. The first failure returns false.
        if ( !CommonChecks() ) {
            return false;
        }

        // Add range check - client side
        if ( !InRange( Hero.current.selectedGameObject, true ) ) {
            return false;
        }

        return true;
    }

    public override void Cast()
    {
        // Times can be iffy, make sure enemy is still there
        if ( target != null ) {
            // The target can die between CanCast and Cast, so every step is skipped when it is
            // gone. Otherwise the server is told first, then stats, the client effect and
            // cooldowns, and finally the hero advances its spell ID.
            this.SendTargetedCastToServer();
            this.SetSpellEffectStats();
            this.CastOnClient( true );
            this.TriggerCooldown();
            this.TriggerGlobalCooldown();
            Hero.current.GetNextSpellId();
        } else {
            Debug.Log( "FlameThrower->Cast: Target already died" );
        }
    }

    public override void CastOnClient( bool heros )
    {
        GameObject effectPreFab = SpellTypes.current.GetSpellEffect( this.spellTypeID );
        // The effect starts at the caster's 2D position, not the target's.
        GameObject effectObj = Object.Instantiate( effectPreFab, new Vector2(source.transform.position.x, source.transform.position.y), Quaternion.identity );
        FlameThrowerEffect effectScript = effectObj.GetComponent<FlameThrowerEffect>();

        // All settings are pushed onto the new FlameThrowerEffect right after it is created.
        // GetComponent relies on the prefab carrying that component.
        effectScript.isFirst            = true;
        effectScript.spell              = this;
        effectScript.heros              = heros;
        effectScript.effectOnHit        = this.effectOnHit;
        effectScript.source             = this.source;
        effectScript.target             = target;

        effectScript.speed              = this.speed;
    }

    public override float CalculateDamage()
    {
        bool hitPrimary = false;
        // A primary bow or gun sets damage to 60% of its weapon damage and records that the 60%
        // share is used.
        if ( Hero.current.primaryWeapon != null && Hero.current.primaryWeapon.IsBowOrGun()) {
            this.damage = Hero.current.primaryWeapon.damage * _primaryWeight;
            hitPrimary = true;
        }

        if ( Hero.current.secondaryWeapon != null && Hero.current.secondaryWeapon.IsBowOrGun()) {
            // A second bow or gun adds only 30% when the primary already took the 60% share;
            // alone, it takes the 60% share. Example: primary 100 and secondary 50 give 60 + 15 =
            // 75.
            if ( hitPrimary ) {
                this.damage += Hero.current.secondaryWeapon.damage * _secondaryWeight;
            } else {
                this.damage += Hero.current.secondaryWeapon.damage * _primaryWeight;
            }
        }

        // Averages the two schools' bonuses as (spMarksmanship + spFire) × _dmgHealPerSP / 2. So
        // 10 Marksmanship and 20 Fire give the same multiplier as 15 points in each.
        float spMultiplier = ( (Hero.current.spMarksmanship * _dmgHealPerSP) + (Hero.current.spFire * _dmgHealPerSP) ) / 2;
        this.damage *= 1f + spMultiplier;
        // Flooring keeps damage whole; the value is stored on the spell as well as returned.
        this.damage = Mathf.Floor( this.damage );
        return this.damage;
    }
    #endregion

    #region Display Info Methods

    public static float SpellInfoDamage( int skillPoints ) {
        bool hitPrimary = false;
        float damage = 0f;
        if ( Hero.current.primaryWeapon != null && Hero.current.primaryWeapon.IsBowOrGun()) {
            damage = Hero.current.primaryWeapon.damage * _primaryWeight;
            hitPrimary = true;
        }

        if ( Hero.current.secondaryWeapon != null && Hero.current.secondaryWeapon.IsBowOrGun()) {
            if ( hitPrimary ) {
                damage += Hero.current.secondaryWeapon.damage * _secondaryWeight;
            } else {
                damage += Hero.current.secondaryWeapon.damage * _primaryWeight;
            }
        }

        // The single skillPoints value stands in for both schools, so the average reduces to
        // skillPoints × _dmgHealPerSP.
        float spMultiplier = ( (skillPoints * _dmgHealPerSP) + (skillPoints * _dmgHealPerSP) ) / 2;
        damage *= 1f + spMultiplier;
        damage = Mathf.Floor( damage );
        return damage;
    }
    #endregion
}
