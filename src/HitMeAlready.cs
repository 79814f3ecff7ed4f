/*
 * A Close Combat and Charisma rallying cry whose duration is scaled by the hero's
 * rallyingCryIncrease. CanCast checks 5 points in each school and CommonChecks. Cast starts
 * cooldowns, targets the hero's own object, sends the cast and sets stats. It then stores the
 * computed duration in the hero's hitMeAlready duration and remaining fields before spawning the
 * effect. SpellInfoDuration estimates the same duration for display from a point count.
 */
using UnityEngine;
public class HitMeAlready : Spell
{
    #region Constant & Static Members
    public const int _spellTypeID           = 223;
    public const float _cooldownMax         = 30f;
    public const int _closeCombatPointsNeeded = 5;
    public const int _charismaPointsNeeded  = 5;

    public const float _baseSpellDuration   = 30f;
    public const float _baseAoERange        = 15f;
    public const string _description        =
    "Rallying Cry: Stop trying to hit me, and hit me! Increases damage by 5% for self & allies within 15 meters.";

    #endregion

    #region CTOR
    public HitMeAlready()
    {
        this.name               = "Hit Me Already!";

        this.playerToEnemy      = false;
        this.playerToSelf       = true;
        this.playerToPlayer     = false;

        this.spellTypeID        = _spellTypeID;
        this.cooldownID         = _spellTypeID;
        this.cooldownMax        = _cooldownMax;

        // 30-second base, which CalculateSpellDuration scales.
        this.spellDuration      = _baseSpellDuration;

        this.isMagic            = false;
        this.isPhysical         = false;
        this.isWeaponSkill      = false;
        this.damages            = false;
        this.heals              = false;
        this.description        = _description;
        this.aoeRange           = _baseAoERange;

        this.spellClasses       = new int[] { (int)SpellClasses.closeCombat, (int)SpellClasses.charisma };
    }
    #endregion

    #region Casting related methods
    public override bool CanCast( Hero hero )
    {
        if (hero.spCloseCombat < _closeCombatPointsNeeded || hero.spCharisma < _charismaPointsNeeded ) {
            UI.current.Alert( "You need at least 5 points in Close Combat and Charisma to cast " + this.name );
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
        target = Hero.current.gameObject;
        this.SendTargetedCastToServer();
        this.SetSpellEffectStats();
        // Duration is computed once and copied, so remaining starts equal to duration.
        Hero.current.hitMeAlreadyDuration      = CalculateSpellDuration();
        Hero.current.hitMeAlreadyRemaining     = Hero.current.hitMeAlreadyDuration;
        this.CastOnClient( true );
    }
    #endregion

    #region Casting on every client
    public override void CastOnClient( bool heros )
    {
        GameObject effectPreFab = SpellTypes.current.GetSpellEffect( this.spellTypeID );
        GameObject effectObj = Object.Instantiate(effectPreFab, new Vector2( source.transform.position.x, source.transform.position.y ), Quaternion.identity );
        HitMeAlreadyEffect effectScript = effectObj.GetComponent<HitMeAlreadyEffect>();

        // Setup properties for this instance
        effectScript.spell          = this;
        effectScript.heros          = heros;
        // The effect gets zero duration; the timer lives in the hero fields set by Cast.
        effectScript.duration       = 0;
        effectScript.source         = this.source;
    }

    /// <summary>
    /// Floored to whole seconds. Example: a rallyingCryIncrease of 0.5 gives Floor(30 × 1.5) = 45.
    /// </summary>
    public override float CalculateSpellDuration()
    {
        // Adjust Duration
        return Mathf.Floor(this.spellDuration * (1 + (float)Hero.current.rallyingCryIncrease));
    }
    #endregion

    #region Display Info Methods

    public static float SpellInfoDuration( int skillPoints ) {
        // Uses _rcPerCharisma × skillPoints in place of the hero's rallyingCryIncrease. For
        // instance, a product of 0.5 gives Floor(30 × 1.5) = 45.
        return Mathf.Floor(HitMeAlready._baseSpellDuration * (1 + (float)( _rcPerCharisma * skillPoints) ) );
    }
    #endregion
}
