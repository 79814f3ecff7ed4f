/*
 * A Water bolt with a fixed base damage. CanCast needs 1 Water point, CommonChecks and range to
 * the selected object. Cast sends the targeted cast, sets stats, spawns GushEffect at the caster,
 * starts cooldowns and requests the next spell ID. Damage is 120 scaled by Water points and
 * floored. CalculateDamage takes the points from the hero's stats; SpellInfoDamage takes them from
 * a given count.
 */
using UnityEngine;
public class Gush : Spell
{
    #region Constant & Static Members
    public const int _spellTypeID           = 31;
    public const float _baseRange           = 10f;
    public const float _speed               = 20f;
    /// <summary>
    /// Two-second cooldown, keyed by the spell type ID.
    /// </summary>
    public const float _cooldownMax         = 2;
    public const int _skillPointsNeeded     = 1;
    public const float _baseHitDmg           = 120f;
    public const string _description        = "Casts a gush of water at the enemy, injuring and pushing them back.";
    #endregion

    #region CTOR
    public Gush()
    {
        this.range              = _baseRange;
        this.name               = "Gush";
        this.playerToEnemy      = true;
        this.spellTypeID        = _spellTypeID;
        this.cooldownID         = _spellTypeID;
        this.cooldownMax        = _cooldownMax;
        this.speed              = _speed;
        this.isMagic            = true;
        this.isPhysical         = false;
        this.dotMagic           = true;
        this.damages            = true;
        this.heals              = false;
        this.description        = _description;
        this.skillPointsNeeded  = _skillPointsNeeded;
        // damage holds the unscaled base until CalculateDamage replaces it.
        this.damage             = _baseHitDmg;
        this.spellClasses       = new int[] { (int)SpellClasses.water };
    }
    #endregion

    #region Casting methods
    public override bool CanCast( Hero hero )
    {
        if (hero.spWater < _skillPointsNeeded ) {
            UI.current.Alert( "You need at least 1 point in Water to cast Gush" );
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
            // Nothing happens without a live target. Cooldowns start only after the server call,
            // stats and client effect.
            this.SendTargetedCastToServer();
            this.SetSpellEffectStats();
            this.CastOnClient( true );
            this.TriggerCooldown();
            this.TriggerGlobalCooldown();
            Hero.current.GetNextSpellId();
        } else {
            Debug.Log( "Gush.Cast(): Target already died" );
        }
    }

    public override void CastOnClient( bool heros )
    {
        GameObject effectPreFab = SpellTypes.current.GetSpellEffect( this.spellTypeID );
        GameObject effectObj = Object.Instantiate( effectPreFab, new Vector2(source.transform.position.x, source.transform.position.y), Quaternion.identity
        );
        // Unlike FlameThrower and GrapplingHook, no speed is passed to this effect; only the hit
        // effect, source and target.
        GushEffect effectScript = effectObj.GetComponent<GushEffect>();

        effectScript.spell          = this;
        effectScript.heros          = heros;
        effectScript.effectOnHit    = this.effectOnHit;
        effectScript.source         = this.source;
        effectScript.target         = this.target;
    }

    public override float CalculateDamage()
    {
        // The bonus factor is 1 + _dmgHealPerSP per Water point. A factor of 1.5 gives Floor(1.5 ×
        // 120) = 180.
        float spBonus = (1 + _dmgHealPerSP * Hero.current.spWater );
        this.damage = Mathf.Floor( spBonus * _baseHitDmg );
        return this.damage;
    }
    #endregion

    #region Display Info Methods

    public static float SpellInfoDamage( int skillPoints ) {
        // Same formula with the given point count; the result is not stored on the spell.
        float spBonus = (1 + _dmgHealPerSP * skillPoints );
        return Mathf.Floor( spBonus * _baseHitDmg );
    }
    #endregion
}
