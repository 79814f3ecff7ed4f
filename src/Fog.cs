/*
 * A Water area spell that places fog at a target position. CanCast requires 20 Water points and
 * falls back to the hero itself when nothing is targeted, then runs CommonChecks and a range test.
 * Cast starts cooldowns, sends the AoE coordinates to the server, stores the target position in
 * castToX/castToY and spawns the effect there through CastOnClient. Duration and AoE radius are
 * fixed constants. The calculation overrides and the UI info methods all return them unchanged.
 */
using UnityEngine;
public class Fog : Spell
{
    #region Constant & Static Members
    public const int _spellTypeID           = 35;
    public const float _baseRange           = 15f;
    public const float _cooldownMax         = 20f;
    public const int _skillPointsNeeded     = 20;
    public const float _baseSpellDuration   = 10f;
    public const float _baseAoERange        = 5f;
    public const string _description        = "Obscure your allies in a dense fog that increases dodge change by 20%.";
    #endregion

    #region CTOR
    public Fog()
    {
        this.name               = "Fog";

        this.range              = _baseRange;
        this.spellTypeID        = _spellTypeID;
        // Cooldown is keyed by the spell type ID.
        this.cooldownID         = _spellTypeID;
        this.cooldownMax        = _cooldownMax;
        this.isMagic            = true;
        this.isPhysical         = false;
        this.damages            = false;
        this.heals              = false;
        this.description        = _description;
        this.skillPointsNeeded  = _skillPointsNeeded;

        this.aoeRange           = 5f;

        // These later assignments are the values that stand; aoeRange and range are set again here
        // with the same values as above.
        this.aoeRange           = _baseAoERange;
        this.range              = _baseRange;
        this.spellDuration      = _baseSpellDuration;
        this.spellClasses       = new int[] { (int)SpellClasses.water };
    }
    #endregion

    #region Casting methods
    public override bool CanCast( Hero hero )
    {
        if (hero.spWater < _skillPointsNeeded ) {
            UI.current.Alert( "You need at least "+ _skillPointsNeeded +" points in Water to cast " + this.name );
            return false;
        }

        // if no target set, just use caster
        if ( ReferenceEquals( this.target, null ) ) {
            // ReferenceEquals tests only for a true null, bypassing UnityEngine.Object's
            // overloaded equality. A destroyed but still referenced target is therefore kept
            // rather than replaced by the hero.
            this.target = Hero.current.gameObject;
        }

        // Targetting self is ok
        if ( !CommonChecks() ) {
            return false;
        }

        // Add range check - client side
        if ( !InRange( this.target, true ) ) {
            return false;
        }

        return true;
    }

    public override void Cast()
    {
        // Cooldowns start first and the target is not checked again here, so CanCast must already
        // have run and set target.
        this.TriggerCooldown();
        this.TriggerGlobalCooldown();
        // The server receives a world position instead of a target reference, taken from where the
        // target stands at cast time.
        this.SendAoEAtCoordsToServer( target.transform.position );
        this.SetSpellEffectStats();
        // castToX and castToY must be set before CastOnClient, which places the effect at these
        // coordinates.
        this.castToX = this.target.transform.position.x;
        this.castToY = this.target.transform.position.y;
        this.CastOnClient( true );
    }

    // Just in case it's needed
    public override float CalculateSpellDuration()
    {
        // Ignores skill points and hero stats; always returns the 10-second base.
        return _baseSpellDuration;
    }

    // Just in case it's needed
    public override float CalculateAoERange()
    {
        return _baseAoERange;
    }
    #endregion

    #region Display Info Methods

    // Only used for the UI hints
    public static float SpellInfoAoE( int skillPoints ) {
        // skillPoints is not read; the radius shown is always _baseAoERange.
        return _baseAoERange;
    }

    // Only used for the UI hints
    public static float SpellInfoDuration( int skillPoints ) {
        return _baseSpellDuration;
    }
    #endregion

    #region Casting on every client
    public override void CastOnClient( bool heros )
    {
        GameObject effectPreFab = SpellTypes.current.GetSpellEffect( this.spellTypeID );
        GameObject effectObj = Object.Instantiate( effectPreFab, new Vector2( this.castToX, this.castToY ), Quaternion.identity
        );

        // This one is a bit different because we're affecting the scale a bit
        FogEffect effectScript = effectObj.GetComponent<FogEffect>();

        effectScript.spell      = this;
        effectScript.heros      = heros;
        // The effect takes spellDuration, which the constructor sets to _baseSpellDuration.
        effectScript.duration   = this.spellDuration;
        effectScript.source     = this.source;

        float scaleMultiplier = ( aoeRange / aoeRange );
        scaleMultiplier -= 1;

        // Only the x and y of the prefab's local scale change; z is left alone for the 2D effect.
        effectObj.transform.localScale += new Vector3(scaleMultiplier, scaleMultiplier, 0);
        // The two logs report the duration and the resulting scale as a percentage, where 100%
        // means unchanged.
        Debug.Log( "Fog->CastOnClient: duration will be " + this.spellDuration );
        Debug.Log( "Fog->CastOnClient: effect size scaled by " + ((1+scaleMultiplier)*100 ) + "%" );
    }
    #endregion
}
