/*
 * A self-cast Alchemy and Healing spell. CanCast requires 5 points in both schools and
 * CommonChecks. Cast starts cooldowns, copies source into target, sends the targeted cast, sets
 * stats and spawns HealingTonicEffect at the caster. heals is false, and nothing in this class
 * computes a heal amount or duration.
 */
using UnityEngine;

public class HealingTonic : Spell
{
    #region Constant & Static Members
    public const int _spellTypeID           = 232;
    public const float _cooldownMax         = 30f;
    public const int _alchemyPointsNeeded   = 5;
    public const int _healingPointsNeeded   = 5;

    public const string _description     =
    "It's good for you! Heals and removes all negative conditions from caster.";
    #endregion

    #region CTOR
    public HealingTonic()
    {
        this.name               = "Healing Tonic";
        this.playerToEnemy      = false;
        this.playerToSelf       = true;
        this.playerToPlayer     = false;
        this.spellTypeID        = _spellTypeID;
        this.cooldownID         = _spellTypeID;
        this.cooldownMax        = _cooldownMax;
        this.isMagic            = false;
        this.isPhysical         = false;
        this.isWeaponSkill      = false;
        this.damages            = false;
        this.heals              = false;
        this.description        = _description;
        this.spellClasses       = new int[] { (int)SpellClasses.alchemy, (int)SpellClasses.healing };
    }
    #endregion

    #region Casting related methods
    public override bool CanCast( Hero hero )
    {
        // One alert covers either school falling short.
        if (hero.spAlchemy < _alchemyPointsNeeded || hero.spHealing < _healingPointsNeeded ) {
            UI.current.Alert( "You need at least 5 points in Alchemy and Healing to cast " + this.name );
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
        // Copying source into target beforehand makes the targeted server call aim at the caster.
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
        // Only spell, heros and source are set on the effect; no duration or target is passed.
        HealingTonicEffect effectScript = effectObj.GetComponent<HealingTonicEffect>();

        // Setup properties for this instance
        effectScript.spell          = this;
        effectScript.heros          = heros;
        effectScript.source         = this.source;
    }
    #endregion
}
