/*
 * Defines Steam Blast, a projectile fired from the caster at an enemy, needing 5 Fire and 5 Water
 * points. CanCast measures range to the hero's selected object. Cast only logs when target is
 * null; otherwise it informs the server, sets the stats, launches the projectile, and only then
 * triggers both cooldowns and advances the hero's spell id. Damage and damage over time both scale
 * with Fire points alone.
 */
using UnityEngine;

public class SteamBlast: Spell
{
    public const int _spellTypeID = 235;
    public const float _baseRange = 15f;
    public const int _waterPointsNeeded = 5;
    public const int _firePointsNeeded = 5;
    /// <summary>
    /// Handed to the effect in CastOnClient as its speed.
    /// </summary>
    public const float _speed = 40f;

    public const float _damage = 200f;
    public const float _dot = 50f;

    public const float _cooldown = 10f;

    public const string _description = "Better close your eyes! Damages and burns target for 5s. Also obscures caster, increasing dodge.";

	public SteamBlast() {
        range = _baseRange;
        name = "Steam Blast";
        playerToEnemy = true;
        spellTypeID = _spellTypeID;
        cooldownID = _spellTypeID;
        speed = _speed;
        isMagic = true;
        isPhysical = false;
        dotMagic = true;
        damages = true;
        heals = false;
        description = _description;

        damage = _damage;
        dot = _dot;
        cooldownMax = _cooldown;

        spellClasses = new int[] { 5, 6 };
    }

    public override bool CanCast(Hero hero) {
        if (hero.spFire < _firePointsNeeded || hero.spWater < _waterPointsNeeded) {
            UI.current.Alert("You need at least " + _firePointsNeeded + " points in Fire and Water to cast " + name);
            return false;
        }
        if (!CommonChecks())
            return false;

        // Range is checked against Hero.current.selectedGameObject, not the target field that Cast
        // later uses.
        if (!InRange(Hero.current.selectedGameObject, true))
            return false;
       
        return true;
    }

    public override void Cast() {
        // A null target skips everything below, so no cooldown is spent when the target is gone.
        if (target != null)            {
            SendTargetedCastToServer();
            SetSpellEffectStats();              
            CastOnClient(true);
            // Cooldowns come after the client cast here, so an exception in CastOnClient leaves
            // them untriggered.
            TriggerCooldown();
            TriggerGlobalCooldown();
            Hero.current.GetNextSpellId();   // generate a new id for next spell after this one
        } else {
            Debug.Log("SteamBlast.Cast: Target already died");
        }
	}	

	public override void CastOnClient(bool heros) {
        GameObject spellEffectGameObject;
        //Instantiate the spell prefab on the caster's client
        spellEffectGameObject = GameObject.Instantiate(SpellTypes.current.GetSpellEffect(spellTypeID), new Vector2(source.transform.position.x, source.transform.position.y), Quaternion.identity);
        // put together a spell effect component
        SteamBlastEffect se = spellEffectGameObject.GetComponent<SteamBlastEffect>();
        se.isFirst = true;
        se.spell = this;         
        se.heros = heros;
        se.source = source;
        // The effect is spawned at the source and given the target and speed.
        se.target = target;             
        se.speed = speed;
    }
    public override float CalculateDamage() {
        // Scaled in place by Fire points only, then floored; like CalculateDoT it applies the
        // factor again if called twice on the same value.
        damage *= 1 + (Hero.current.spFire * _dmgHealPerSP);
        damage = Mathf.Floor(damage);
        return damage;
    }
    public override float CalculateDoT () {
        dot *= 1 + (Hero.current.spFire * _dmgHealPerSP);
        dot = Mathf.Floor(dot);
        return dot;
    }
    /// <summary>
    /// Previews apply the same Fire factor to the constant 200 damage and 50 damage over time.
    /// </summary>
    public static float SpellInfoDamage(int skillPoints) { return Mathf.Floor((1f + (_dmgHealPerSP * skillPoints)) * _damage); }
    public static float SpellInfoDoT(int skillPoints) { return Mathf.Floor((1f + (_dmgHealPerSP * skillPoints)) * _dot); }
}
