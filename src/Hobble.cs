/*
 * A Marksmanship weapon skill that hits one enemy and sets doTDuration to the 3-second
 * _baseDuration. CanCast needs 5 Marksmanship points, an equipped pistol, rifle or bow,
 * CommonChecks and range to the selected object. Cast sends the targeted cast, sets stats, spawns
 * HobbleEffect at the caster and starts cooldowns. CalculateDamage and SpellInfoDamage take 40% of
 * each bow or gun slot and scale by Marksmanship points. The info method gives a lone secondary
 * bow or gun its full damage instead.
 */
using System.Collections.Generic;
using UnityEngine;
public class Hobble : Spell
{
    #region Constant & Static Members
    public const int _spellTypeID           = 17;
    public const float _baseRange           = 15f;

    public const float _cooldownMax         = 5f;

    public const int _skillPointsNeeded     = 5;

    public const float _primaryWeight       = 0.4f;
    public const float _secondaryWeight     = 0.4f;

    /// <summary>
    /// Copied into doTDuration by the constructor.
    /// </summary>
    public const float _baseDuration        = 3f;
    public const float _speedMultiplier     = 0.25f;
    public const string _description        =
        "Hit adventurers where they're most vulnerable: in the knee!\n" +
        "    Hobble your enemy for 3 seconds, reducing their movement speed by 75%.\n" +
        "\tDeals 50% weapon damage of 1st bow/gun equipped, 25% of 2nd if equpped.";
    #endregion

    #region CTOR
    public Hobble()
    {
        this.range              = _baseRange;
        this.name               = "Hobble";
        this.playerToEnemy      = true;
        this.spellTypeID        = _spellTypeID;
        this.cooldownID         = _spellTypeID;
        this.cooldownMax        = _cooldownMax;
        this.isMagic            = false;
        this.isPhysical         = true;
        this.damages            = true;
        this.heals              = false;
        this.description        = _description;
        this.skillPointsNeeded  = _skillPointsNeeded;
        this.doTDuration        = _baseDuration;
        this.spellClasses       = new int[] { (int)SpellClasses.marksmanship };
        // Weapon IDs checked by SpellWeaponEquippedAny in CanCast.
        this.spellWeapons       = new List<int>(){16,17,15};    //Pistol/Rifle/Bow
    }
    #endregion

    #region Casting methods
    public override bool CanCast( Hero hero )
    {
        // The message uses a different name for Marksmanship.
        if (hero.spMarksmanship < _skillPointsNeeded ) {
            UI.current.Alert( "You need at least 5 points in Bows & Guns to cast " + this.name );
            return false;
        }

        // Need pistol/rifle/bow
        if ( !SpellWeaponEquippedAny( this.spellWeapons ) )
        {
            UI.current.Alert( "Equipped pistol, rifle, or bow required to cast " + this.name );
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
            // Without a live target, nothing is sent and no cooldown starts.
            this.SendTargetedCastToServer();
            this.SetSpellEffectStats();
            this.CastOnClient( true );
            this.TriggerCooldown();
            this.TriggerGlobalCooldown();
        } else {
            Debug.Log( "Quick Draw->Cast: Target already died" );
        }
    }

    public override void CastOnClient( bool heros )
    {
        GameObject effectPreFab = SpellTypes.current.GetSpellEffect( this.spellTypeID );
        GameObject effectObj = Object.Instantiate( effectPreFab, new Vector2( source.transform.position.x, source.transform.position.y), Quaternion.identity
        );
        HobbleEffect effectScript = effectObj.GetComponent<HobbleEffect>();

        effectScript.spell      = this;
        effectScript.heros      = heros;
        effectScript.source     = this.source;
        effectScript.target     = target;
    }

    public override float CalculateDamage()
    {
        bool allowPrimary = false;
        Item primary    = Hero.current.primaryWeapon;
        Item secondary  = Hero.current.secondaryWeapon;

        // Each bow or gun slot adds 40% of its damage. The result is then scaled by 1 +
        // spMarksmanship × _dmgHealPerSP and floored.
        if ( primary != null && primary.IsBowOrGun()  ) {
            this.damage += primary.damage * 0.4f;
            allowPrimary = true;
        }

        if ( secondary != null && secondary.IsBowOrGun()  ) {
            if ( allowPrimary ) {
                this.damage += secondary.damage * 0.4f;
            } else {
                this.damage += secondary.damage * 0.4f;
            }
        }

        this.damage *= ( 1 + ( Hero.current.spMarksmanship * Spell._dmgHealPerSP ) );
        this.damage = Mathf.Floor( this.damage );
        return this.damage;
    }
    #endregion

    #region Display Info Methods

    public static float SpellInfoDamage( int skillPoints ) {
        bool allowPrimary   = false;
        float damage        = 0f;
        // Empty slots are skipped before the weapon-type check.
        if ( Hero.current.primaryWeapon != null ) {
            Item wpn = Hero.current.primaryWeapon;
            if (  wpn.IsBowOrGun() ) {
                allowPrimary    = true;
                damage             += wpn.damage * 0.4f;
            }
        }

        if ( Hero.current.secondaryWeapon != null ) {
            Item wpn = Hero.current.secondaryWeapon;
            if (  wpn.IsBowOrGun()) {
                // With the primary counted, the secondary adds 40%; otherwise a lone secondary bow
                // or gun adds its full damage. Example: a 100-damage primary bow and a 50-damage
                // secondary pistol give 40 + 20 = 60. A non-ranged primary with that pistol gives
                // 50.
                if ( allowPrimary ) {
                    damage += wpn.damage * 0.4f;
                } else {
                    damage += wpn.damage;
                }
            }
        }

        // skillPoints stands in for spMarksmanship. The result is floored but not stored on the
        // spell.
        damage *= ( 1 + ( skillPoints * Spell._dmgHealPerSP ) );
        return Mathf.Floor( damage );
    }
    #endregion
}
