/*
 * A self-targeted Alchemy buff. CanCast needs 15 Alchemy points and a pass from CommonChecks. Cast
 * starts cooldowns, points target at the caster, sends the cast to the server, applies effect
 * stats and spawns GanbeiEffect on the caster with the spell's duration. The static info method
 * maps a skill-point count to a value for UI display.
 */
using UnityEngine;

// Drink booze, then you take more damage!
public class Ganbei : Spell {

    #region Constant & Static Members
    public const int _spellTypeID       = 24;
    public const float _cooldownMax     = 30f;
    public const int _skillPointsNeeded = 15;
    public const float _baseSpellDuration  = 10f;
    public const string _description    =
    "Consume a special concoction which increases all physical damage. Unfortunately, by consuming your " +
    "maximum HP is reduced by 20% for the duration of the spell.";
    #endregion

    private Animator anim;
    private bool animSet;

    #region Constructor
    public Ganbei()
    {
        this.name               = "Ganbei!";

        // Only self-casting is enabled; enemy and ally targeting are switched off.
        this.playerToEnemy      = false;
        this.playerToSelf       = true;
        this.playerToPlayer     = false;

        this.spellTypeID        = _spellTypeID;
        this.cooldownID         = _spellTypeID;
        this.cooldownMax        = _cooldownMax;
        // Classed as physical rather than magic, in line with the physical damage boost in the
        // description.
        this.isMagic            = false;
        this.isPhysical         = true;
        this.isWeaponSkill      = false;
        this.damages            = false;
        this.heals              = false;
        this.description        = _description;
        this.skillPointsNeeded  = _skillPointsNeeded;

        this.spellDuration      = _baseSpellDuration;

        this.spellClasses       = new int[] { (int)SpellClasses.alchemy };
    }
    #endregion

    #region Casting related methods
    public override bool CanCast( Hero hero )
    {
        if (hero.spAlchemy < _skillPointsNeeded ) {
            UI.current.Alert( "You need at least "+ _skillPointsNeeded +" points in Alchemy to cast " + this.name );
            return false;
        }

        if ( !CommonChecks() ) {
            return false;
        }

        return true;
    }

    public override void Cast()
    {
        this.TriggerCooldown();
        this.TriggerGlobalCooldown();

        // Just set target to yourself
        target = source;
        // Source is copied into target before the targeted server call, so a previously selected
        // enemy is not used.
        this.SendTargetedCastToServer();

        this.SetSpellEffectStats();
        this.CastOnClient( true );
    }

    public override void CastOnClient( bool heros )
    {
        GameObject effectPreFab = SpellTypes.current.GetSpellEffect( this.spellTypeID );
        GameObject effectObj = Object.Instantiate(
            effectPreFab,
            new Vector2( source.transform.position.x, source.transform.position.y ),
            Quaternion.identity
        );

        GanbeiEffect effectScript = effectObj.GetComponent<GanbeiEffect>();
        effectScript.spell      = this;
        effectScript.heros      = heros;
        // Duration comes from spellDuration, which the constructor sets to the 10-second base.
        effectScript.duration   = this.spellDuration;
        effectScript.source     = this.source;
    }

    public override float CalculateSpellDuration()
    {
        // Returns the stored duration with no scaling.
        return this.spellDuration;
    }

    #endregion

    #region Display Info Methods -- Memory inefficient, but well...

    // 15sp ramps to cap of 20 sp
    public static float GetSpellInfoDamageIncrease( int skillPoints ) {
        // Matches exact point counts: 15 gives the 10 base, and each extra point adds 2, up to 20
        // at 20 points.
        switch ( skillPoints ) {
            case 15: {
                return _baseSpellDuration;
            }

            case 16: {
                return 12f;
            }

            case 17: {
                return 14f;
            }

            case 18: {
                return 16f;
            }

            case 19: {
                return 18f;
            }

            case 20: {
                return 20f;
            }
        };

        // Any count outside 15–20, including counts above the cap, returns 0.
        return 0f;

    }

    #endregion
}
