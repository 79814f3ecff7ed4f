/*
 * A Charisma rallying cry cast on the caster, with an area radius of 15. CanCast needs 20 Charisma
 * points and CommonChecks. Cast starts cooldowns, targets the hero's own game object, sends the
 * cast to the server, sets stats and spawns HailToTheKingBabyEffect at the caster with zero
 * duration.
 */
using UnityEngine;
public class HailToTheKingBaby : Spell
{
    #region Constant & Static Members
    public const int _spellTypeID           = 50;
    public const float _cooldownMax         = 60f;
    public const int _skillPointsNeeded     = 20;
    /// <summary>
    /// The radius is copied into aoeRange; this class never reads it.
    /// </summary>
    public const float _baseAoERange        = 15f;
    public const string _description        =
    "Rallying Cry: The ultimate rallying cry! "+
    "Your team forgets their exhaustion, resetting cooldowns for self & allies within 15 meters." +
    "\n    (Does not reset other cooldown resetters).";
    #endregion

    #region CTOR
    public HailToTheKingBaby()
    {
        this.name               = "Hail to the King Baby!";

        // Only playerToSelf is set here; the other targeting flags are not assigned by this class.
        this.playerToSelf       = true;

        this.spellTypeID        = _spellTypeID;
        this.cooldownID         = _spellTypeID;
        this.cooldownMax        = _cooldownMax;
        // Neither magic nor physical.
        this.isMagic            = false;
        this.isPhysical         = false;
        this.isWeaponSkill      = false;
        this.damages            = false;
        this.heals              = false;
        this.description        = _description;
        this.skillPointsNeeded  = _skillPointsNeeded;

        this.aoeRange           = _baseAoERange;

        this.spellClasses       = new int[] { (int)SpellClasses.charisma };
    }
    #endregion

    #region Casting related methods
    public override bool CanCast( Hero hero )
    {
        if ( hero.spCharisma < _skillPointsNeeded ) {
            UI.current.Alert( "You need at least " + _skillPointsNeeded + " points in Charisma to cast " + this.name );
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
        // Target is set to the hero's game object before the server call, so the cast goes to the
        // caster.
        target = Hero.current.gameObject;
        this.SendTargetedCastToServer( );
        this.SetSpellEffectStats();
        this.CastOnClient( true );
    }
    #endregion


    #region Casting on every client
    public override void CastOnClient( bool heros )
    {
        GameObject effectPreFab = SpellTypes.current.GetSpellEffect( this.spellTypeID );
        GameObject effectObj = Object.Instantiate(effectPreFab, new Vector2( source.transform.position.x, source.transform.position.y ), Quaternion.identity);
        HailToTheKingBabyEffect effectScript = effectObj.GetComponent<HailToTheKingBabyEffect>();

        effectScript.spell          = this;
        effectScript.heros          = heros;
        // Zero duration is passed to the effect; this class keeps no timer of its own.
        effectScript.duration       = 0;
        effectScript.source         = this.source;
    }
    #endregion
}
