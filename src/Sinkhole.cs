/*
 * Drops a damaging water area at the caster's feet for heroes with 5 Close Combat points, 5 Water
 * points and at least one Tactical Advantage. Cast stores the hero's position as the cast point,
 * sends an AoE cast and computes the effect stats. It then sets aoeRange from the hero's Tactical
 * Advantage count before spawning the effect and starting the cooldowns. Damage scales with Water
 * points from a base of 50, and duration grows 2.5% for each Water point above 5.
 */
using UnityEngine;


public class Sinkhole : Spell
{

    public const int _spellTypeID = 220;
    public const float _cooldownMax = 10f;

    public const int _closeCombatPointsNeeded = 5;
    public const int _waterPointsNeeded = 5;

    public const float _baseSpellDuration = 5f;
    public const float _baseHitDmg = 50f;
    public const float _baseAoERange = 1f;
    public const float _percentSpellDurationIncreasePerSkill = 0.025f;
    public const int _minTA = 1;

    public const string _description = "Stuck in the mud. "
        + "Drop a sinkhole at your feet.\n"
        + "	Drenches and damages every second to targets in area for duration of spell.\n"
        + "	Requires at least 1 TA to cast.";

    public Sinkhole ()
    {
        name = "Sinkhole";
        spellTypeID = _spellTypeID;
        cooldownID = _spellTypeID;
        cooldownMax = _cooldownMax;

        isMagic = true;
        isPhysical = false;
        dotMagic = true;

        damages = true;
        heals = false;

        description = _description;
        damage = _baseHitDmg;
        aoeRange = _baseAoERange;
        spellDuration = _baseSpellDuration;

        spellClasses = new int[]{ 2, 6 };
    }

    public override bool CanCast (Hero hero)
    {
        if (hero.spCloseCombat < _closeCombatPointsNeeded || hero.spWater < _waterPointsNeeded) {
            UI.current.Alert ("You need at least " + _closeCombatPointsNeeded.ToString () + 
                " points in Close Combat and Water to cast " + name);
            return false;
        }

        // Tactical Advantages are only checked here, not spent. The count also sets aoeRange later
        // in Cast.
        if (hero.tacticalAdvantages < _minTA) {
            UI.current.Alert ("You need at least " + _minTA.ToString () + " Tactical Advantage to cast " + name);
            return false;
        }
       
        if (CommonChecks () != true) {
            return false;
        }

        return true;
    }

    public override void Cast ()
    {
        castToX = Hero.current.x;
        castToY = Hero.current.y;
        SendAoECastToServer ();
        SetSpellEffectStats ();
        // Assigned after SetSpellEffectStats, so the Tactical Advantage count is the aoeRange
        // value CastOnClient sees; for example, 3 TA give 3.
        aoeRange = Hero.current.tacticalAdvantages;
        CastOnClient (true);
        TriggerCooldown ();
        TriggerGlobalCooldown ();
        Hero.current.GetNextSpellId ();
    }

    public override float CalculateDamage ()
    {
        // Example: with p Water points the result is Floor(50 * (1 + p * _dmgHealPerSP)); with 0
        // points it stays 50.
        return Mathf.Floor (damage * (1f + Hero.current.spWater * _dmgHealPerSP));
    }

    public override float CalculateSpellDuration ()
    {
		// Example: 25 Water points give 5 * (1 + 0.025 * 20) = 7.5 s, which RoundToInt turns into
		// 8, since .5 goes to the even integer.
		float result = spellDuration * (1f + _percentSpellDurationIncreasePerSkill * (Hero.current.spWater - _waterPointsNeeded));
		Debug.Log ("Sinkhole.CalculateDuration: Sinkhole Duration will be " + result.ToString () + " seconds");
		return Mathf.RoundToInt (result);
	}

    public override float CalculateAoERange ()
    {
        // Returns the fixed 1 m base regardless of skill.
        return _baseAoERange;
    }

    public static float SpellInfoDamage (int skillPoints)
    {
        return Mathf.Floor ((1f + _dmgHealPerSP * skillPoints) * _baseHitDmg);
    }

    public static float SpellInfoDuration (int skillPoints)
    {
        // Example: 25 points give Floor(7.5) = 7.
        return Mathf.Floor ((1f + _percentSpellDurationIncreasePerSkill * (skillPoints - _waterPointsNeeded)) * _baseSpellDuration);
    }

    public override void CastOnClient (bool heros)
    {
        // Spawned at castToX/castToY, which Cast set to the hero's own position.
        GameObject temp = (GameObject)GameObject.Instantiate (SpellTypes.current.GetSpellEffect (spellTypeID),
                              new Vector2 (castToX, castToY), Quaternion.identity);
        SinkholeEffect script = temp.GetComponent<SinkholeEffect> ();

        script.spell = this;
        script.heros = heros;
        script.duration = spellDuration;

        float percentDiff = aoeRange / aoeRange;
        percentDiff--;

        Debug.Log ("Sinkhole->CastOnClient: InstantAtCaster size scaled by " + ((1f + percentDiff) * 100f).ToString () + "%");

        temp.transform.localScale = temp.transform.localScale + new Vector3 (percentDiff, percentDiff, 0f);
    }
}
