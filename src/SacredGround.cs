/*
 * Defines a Healing spell that, once the caster has 15 Healing points, drops a holy zone at the
 * chosen target's position. CanCast falls back to the caster when no target is set. Cast starts
 * both cooldowns, sends the zone's coordinates to the server and stores them in castToX/castToY,
 * and CastOnClient then spawns the effect at that point. Duration and radius grow by 20% of their
 * base for each Healing point above 15. The static SpellInfo methods compute the same figures from
 * a given point count for display.
 */
using UnityEngine;


public class SacredGround : Spell
{

    public const int _spellTypeID = 44;
    public const float _baseRange = 15f;
    public const float _cooldownMax = 30f;

    public const int _skillPointsNeeded = 15;
    public const float _baseSpellDuration = 5f;
    public const float _baseAoERange = 2.5f;
    public const float _percentSpellDurationIncreasePerSkill = 0.2f;
    public const float _percentAoERangeIncreasePerSkill = 0.2f;

    public const string _description = "Create a holy area that removes harmful effects and increases healing by 20% to allies.";

    public SacredGround ()
    {
        name = "Sacred Ground";
        range = _baseRange;
        spellTypeID = _spellTypeID;
        cooldownID = _spellTypeID ;

        cooldownMax = _cooldownMax;
        isMagic = true;
        isPhysical = false;
        damages = false;
        heals = false;
        description = _description;

        skillPointsNeeded = _skillPointsNeeded;
        aoeRange = _baseAoERange;
        spellDuration = _baseSpellDuration;
        spellClasses = new int[] { 9 };
    }

    public override bool CanCast (Hero hero)
    {
       
        if (hero.spHealing < _skillPointsNeeded) {
            UI.current.Alert ("You need at least " + _skillPointsNeeded.ToString () + " points in Healing to cast " + name);
            return false;
        }

        // With nothing selected the zone centres on the caster itself, so Cast still has a
        // position to read.
        if (target == null) {
            target = Hero.current.gameObject;
        }

        if (CommonChecks () != true) {
            return false;
        }

         if (InRange (target, true) != true) {
            return false;
        }

        return true;
        
    }

    public override void Cast ()
    {
        // Cooldowns start before the server call, and the same target position feeds both the
        // server message and the stored castToX/castToY.
        TriggerCooldown ();
        TriggerGlobalCooldown ();

        SendAoEAtCoordsToServer (target.transform.position);
        castToX = target.transform.position.x;
        castToY = target.transform.position.y;

        SetSpellEffectStats ();
        CastOnClient (true);
    }

    public override float CalculateSpellDuration ()
    {
        // Example: 20 Healing points give 5 * (1 + 0.2 * 5) = 10 seconds. The result is rounded to
        // a whole number before it is returned as a float.
        float result = spellDuration * (1f + _percentSpellDurationIncreasePerSkill * (Hero.current.spHealing - _skillPointsNeeded));
        Debug.Log ("SacredGround.CalculateDuration: Sacred Ground Duration will be " + result.ToString () + " seconds");
        return Mathf.RoundToInt (result);
    }

    public override float CalculateAoERange ()
    {
        // Example: 20 points give 2.5 * (1 + 0.2 * 5) = 5 m. At exactly 15 points the raw 2.5
        // becomes 2, because Unity's rounding sends a .5 value to the even integer.
        float result = aoeRange * (1f + _percentAoERangeIncreasePerSkill * (Hero.current.spHealing - _skillPointsNeeded));
        Debug.Log ("SacredGround.CalculateDuration: Sacred Ground AoE Range will be " + result.ToString () + " m");
        return Mathf.RoundToInt (result);
    }

    public static float SpellInfoAoE (int skillPoints)
    {
        // Same formula as CalculateAoERange, but for any point count and without touching the
        // instance. For example, 25 points give (1 + 0.2 * 10) * 2.5 = 7.5, which rounds to 8.
        float result = (1f + _percentAoERangeIncreasePerSkill * (skillPoints - _skillPointsNeeded)) * _baseAoERange;
        return Mathf.Round (result);
    }

    public static float SpellInfoDuration (int skillPoints)
    {
        float result = (1f + _percentSpellDurationIncreasePerSkill * (skillPoints - _skillPointsNeeded)) * _baseSpellDuration;
        return Mathf.Round (result);
    }

    public override void CastOnClient (bool heros)
    {
        GameObject temp = (GameObject)GameObject.Instantiate (SpellTypes.current.GetSpellEffect (spellTypeID),
                              new Vector2 (castToX, castToY), Quaternion.identity);
        SacredGroundEffect script = temp.GetComponent<SacredGroundEffect> ();

        script.spell = this;
        script.heros = heros;
        script.duration = spellDuration;
        script.source = source;

        // percentDiff is how far aoeRange sits from the 2.5 m base, as a fraction. A 5 m radius
        // gives 5 / 2.5 - 1 = 1.
        float percentDiff = aoeRange / _baseAoERange;
        percentDiff--;

        Debug.Log ("SacredGround.CastOnClient: duration will be " + spellDuration.ToString ());
        Debug.Log ("SacredGround.CastOnClient: effect size scaled by " + ((1f + percentDiff) * 100f).ToString () + "%");

        // The fraction is added to the prefab's x and y scale, so a prefab at scale 1 with a 5 m
        // radius ends up at 2. z is left unchanged.
        temp.transform.localScale = temp.transform.localScale + new Vector3 (percentDiff, percentDiff, 0f);
    }
}
