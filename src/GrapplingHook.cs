/*
 * A Close Combat and Marksmanship weapon skill that needs both a firearm or bow and a dagger
 * equipped. CanCast checks 5 points in each school, then SpellWeaponEquippedBoth with a
 * ranged-weapon ID list and a dagger ID list, then CommonChecks and range to the selection. Cast
 * sends the targeted cast, applies stats, spawns GrapplingHookEffect at the caster with speed,
 * starts cooldowns and requests the hero's next spell ID. CalculateDamage sums half the damage of
 * each dagger slot and each bow or gun slot, scaling each by its own school's points.
 * SpellInfoDamage uses one point count for both schools.
 */
using System.Collections.Generic;
using UnityEngine;
public class GrapplingHook : Spell
{
    #region Constant & Static Members
    public const int _spellTypeID           = 217;
    public const float _baseRange           = 15f;
    public const int _closeCombatPointsNeeded = 5;
    public const int _marksmanshipPointsNeeded = 5;

    public const float _baseCooldownMax     = 10f;

    /// <summary>
    /// Each matching weapon contributes half its damage before skill-point scaling.
    /// </summary>
    public const float _weaponWeight        = 0.5f;
    public const float _speed               = 20;

    public const string _description =
    "Come here, you! Hits for 50% pistol damage, pulls target to caster, hits for 50% dagger damage and generates 1 TA.\n" +
    "\tRequires equipped pistol and dagger";
    #endregion

    #region CTOR
    public GrapplingHook()
    {
        this.range                  = _baseRange;
        this.name                   = "Grappling Hook";
        this.playerToEnemy          = true;
        this.spellTypeID            = _spellTypeID;
        // Cooldown slot 8 is fixed rather than taken from _spellTypeID.
        this.cooldownID             = 8;
        this.cooldownMax            = _baseCooldownMax;
        this.speed                  = _speed;
        this.isMagic                = true;
        this.isPhysical             = false;
        this.dotMagic               = true;
        this.damages                = true;
        this.heals                  = false;
        this.description            = _description;
        this.spellClasses           = new int[] { (int)SpellClasses.closeCombat, (int)SpellClasses.marksmanship };
    }
    #endregion

    #region Casting methods
    public override bool CanCast( Hero hero )
    {
        if (hero.spCloseCombat < _closeCombatPointsNeeded || hero.spMarksmanship < _marksmanshipPointsNeeded ) {
            UI.current.Alert( "You need at least 5 points in Close Combat and Marksmanship to cast " + this.name );
            return false;
        }

        // Both lists are built fresh on each call. The first holds ranged weapon IDs, the second
        // dagger IDs, and SpellWeaponEquippedBoth receives both.
        List<int> firearmIDs = new List<int>();
        firearmIDs.Add( 16 );   // Pistol
        firearmIDs.Add( 17 );   // Rifle
        firearmIDs.Add( 15 );   // Bow

        List<int> daggerIDs = new List<int>();
        daggerIDs.Add( 14 );    // Dagger

        // Need pistol/rifle/bow and dagger
        if ( !SpellWeaponEquippedBoth( firearmIDs, daggerIDs ) )
        {
            // The alert names dagger and pistol, but rifle and bow IDs also satisfy the check
            // above.
            UI.current.Alert( "Equipped dagger and pistol required to cast " + this.name );
            return false;
        }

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
            // Runs only with a live target: server first, then stats, the client effect, cooldowns
            // and the next spell ID.
            this.SendTargetedCastToServer();
            this.SetSpellEffectStats();
            this.CastOnClient( true );
            this.TriggerCooldown();
            this.TriggerGlobalCooldown();
            Hero.current.GetNextSpellId();
        } else {
            Debug.Log( "GrapplingHook->Cast: Target already died" );
        }
    }

    public override void CastOnClient( bool heros )
    {
        GameObject effectPreFab = SpellTypes.current.GetSpellEffect( this.spellTypeID );
        GameObject effectObj = Object.Instantiate( effectPreFab, new Vector2(source.transform.position.x, source.transform.position.y), Quaternion.identity );
        GrapplingHookEffect effectScript = effectObj.GetComponent<GrapplingHookEffect>();

        effectScript.spell              = this;
        effectScript.heros              = heros;
        effectScript.effectOnHit        = this.effectOnHit;
        effectScript.source             = this.source;
        effectScript.target             = this.target;

        // Speed is passed to the effect along with the hit effect, source and target.
        effectScript.speed              = this.speed;
    }

    public override float CalculateDamage()
    {
        Item primary        = Hero.current.primaryWeapon;
        Item secondary       = Hero.current.secondaryWeapon;
        float daggerDmg        = 0f;
        float firearmDmg        = 0f;

        // Dagger and ranged damage are kept separately so each is scaled by its own school:
        // daggers by spCloseCombat, bows and guns by spMarksmanship. Example: a 40-damage dagger
        // gives 20, times 1 + spCloseCombat × _dmgHealPerSP.
        if ( primary != null && primary.IsDagger() ) {
            daggerDmg += primary.damage * _weaponWeight;
            daggerDmg *= 1 + (Hero.current.spCloseCombat * _dmgHealPerSP);
        }

        // A slot holding neither kind adds nothing. With a dagger in one slot and a pistol in the
        // other, each total receives one half-damage share.
        if ( primary != null && primary.IsBowOrGun() ) {
            firearmDmg += primary.damage * _weaponWeight;
            firearmDmg *= 1 + (Hero.current.spMarksmanship * _dmgHealPerSP);
        }

        if ( secondary != null && secondary.IsDagger() ) {
            daggerDmg += secondary.damage * _weaponWeight;
            daggerDmg *= 1 + (Hero.current.spCloseCombat * _dmgHealPerSP);
        }

        if ( secondary != null && secondary.IsBowOrGun()  ) {
            firearmDmg += secondary.damage * _weaponWeight;
            firearmDmg *= 1 + (Hero.current.spMarksmanship * _dmgHealPerSP);
        }

        // Only the sum is floored, so the fractional parts of the two totals combine first.
        this.damage              = Mathf.Floor( firearmDmg + daggerDmg );
        return this.damage;
    }
    #endregion

    #region Display Info Methods

    /// <summary>
    /// Same calculation as CalculateDamage, but the single skillPoints value scales both totals and
    /// nothing is stored on the spell.
    /// </summary>
    public static float SpellInfoDamage( int skillPoints ) {
        Item primary        = Hero.current.primaryWeapon;
        Item secondary       = Hero.current.secondaryWeapon;
        float daggerDmg      = 0f;
        float firearmDmg      = 0f;

        if ( primary != null && primary.IsDagger() ) {
            daggerDmg  += primary.damage * _weaponWeight;
            daggerDmg *= 1 + (skillPoints * _dmgHealPerSP);
        }

        if ( primary != null && primary.IsBowOrGun() ) {
            firearmDmg += primary.damage * _weaponWeight;
            firearmDmg *= 1 + (skillPoints * _dmgHealPerSP);
        }

        if ( secondary != null && secondary.IsDagger() ) {
            daggerDmg  += secondary.damage * _weaponWeight;
            daggerDmg *= 1 + (skillPoints * _dmgHealPerSP);
        }

        if ( secondary != null && secondary.IsBowOrGun()  ) {
            firearmDmg += secondary.damage * _weaponWeight;
            firearmDmg *= 1 + (skillPoints * _dmgHealPerSP);
        }

        // Example: an 80-damage pistol and a 40-damage dagger give 40 + 20 = 60 before the
        // multiplier, which here is the same for both.
        return Mathf.Floor( firearmDmg + daggerDmg );
    }
    #endregion
}
