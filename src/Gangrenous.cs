/*
 * A Close Combat and Dark Magic targeted spell. CanCast checks for 5 points in each school, then
 * CommonChecks and range to the hero's selected object. Cast sends the targeted cast to the
 * server, applies effect stats, spawns GangrenousEffect at the caster and starts cooldowns. This
 * class overrides no damage calculation.
 */
using UnityEngine;
public class Gangrenous : Spell
{
    #region Constant & Static Members
    public const int _spellTypeID           = 222;
    public const float _baseRange           = 8f;
    public const float _cooldownMax         = 5f;
    public const int _closeCombatPointsNeeded = 5;
    public const int _darkMagicPointsNeeded = 5;
    public const string _description =
    "Ouch, that looks bad.\n" +
    "\tDeals 2 points of damage for each point of dread in target. For every 20 points of dread in target, caster gains 1 TA.";
    #endregion

    #region CTOR
    public Gangrenous()
    {
        this.range              = _baseRange;
        this.name               = "Gangrenous";
        this.playerToEnemy      = true;
        this.spellTypeID        = _spellTypeID;
        this.cooldownID         = _spellTypeID;
        this.cooldownMax        = _cooldownMax;
        this.isMagic            = true;
        this.isPhysical         = false;
        this.isWeaponSkill      = false;
        this.damages            = true;
        this.heals              = false;
        this.description        = _description;
        // Both schools are listed, matching the two point requirements in CanCast.
        this.spellClasses       = new int[] { (int)SpellClasses.closeCombat,  (int)SpellClasses.darkMagic };
    }
    #endregion

    #region Casting methods
    public override bool CanCast( Hero hero )
    {
        // Falling short of 5 in either school fails with one shared alert.
        if (hero.spCloseCombat < _closeCombatPointsNeeded || hero.spDarkMagic < _darkMagicPointsNeeded ) {
            UI.current.Alert( "You need at least 5 points in Close Combat and Dark Magic to cast " + this.name );
            return false;
        }

        if ( !CommonChecks() ) {
            return false;
        }

        // Range is measured to Hero.current.selectedGameObject, not to target.
        if ( !InRange( Hero.current.selectedGameObject, true ) ) {
            return false;
        }

        return true;
    }

    public override void Cast()
    {
        // Times can be iffy, make sure enemy is still there
        if ( target != null ) {
            // Skipped entirely when target is gone. Unlike FlameThrower, GrapplingHook and Gush,
            // no next spell ID is requested after casting.
            this.SendTargetedCastToServer();
            this.SetSpellEffectStats();
            this.CastOnClient( true );
            this.TriggerCooldown();
            this.TriggerGlobalCooldown();
        } else {
            Debug.Log( "Gangrenous->Cast: Target already died" );
        }
    }

    public override void CastOnClient( bool heros )
    {
        GameObject effectPreFab = SpellTypes.current.GetSpellEffect( this.spellTypeID );
        // The effect spawns at the caster and is given both source and target.
        GameObject effectObj = Object.Instantiate( effectPreFab, new Vector2(source.transform.position.x, source.transform.position.y), Quaternion.identity );
        GangrenousEffect effectScript = effectObj.GetComponent<GangrenousEffect>();

        effectScript.spell              = this;
        effectScript.heros              = heros;
        effectScript.source             = this.source;
        effectScript.target             = this.target;
    }
    #endregion
}
