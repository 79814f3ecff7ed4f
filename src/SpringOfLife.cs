/*
 * Defines Spring of Life, a persistent heal-over-time pool placed at the target's position.
 * CanCast checks the 5 Water and 5 Healing requirement, falls back to the hero as target, then
 * runs the shared and range checks. Cast triggers the cooldowns, reports the position to the
 * server, stores it in castToX and castToY, and spawns the effect there through CastOnClient.
 * Water above 5 lengthens the duration and Healing points raise the dot value, while the area
 * stays at 3 meters.
 */
using UnityEngine;

public class SpringOfLife: Spell
{
    /// <summary>
    /// Also serves as cooldownID, and matches the case in SpellTypes.GetSpellEffect that returns
    /// the springOfLife prefab.
    /// </summary>
    public const int _spellTypeID = 239;
    public const float _baseRange = 15f;
    public const float _cooldownMax = 45f;

    public const int _waterPointsNeeded = 5;
    public const int _healingPointsNeeded = 5;

    public const float _heal = 100f;
    public const float _baseSpellDuration = 10f;
    public const float _baseAoERange = 3.0f;
    /// <summary>
    /// 1.5% of the base duration per Water point above the 5 needed; see CalculateSpellDuration.
    /// </summary>
    public const float _percentSpellDurationIncreasePerSkill = .015f;

    public const string _description = "A spring welling up with eternal life!\n\tHeals allies within 3 meters of spring every second for 10-15s.";

	public SpringOfLife() {
        name = "Spring Of Life";
        range = _baseRange;
        spellTypeID = _spellTypeID;
        cooldownID = _spellTypeID;
        cooldownMax = _cooldownMax;
        isMagic = true;
        isPhysical = false;
        dotMagic = true;
        damages = false;
        heals = true;
        description = _description;

        aoeRange = _baseAoERange;
        persistent = true;

        spellClasses = new int[] { 6, 9 };
    }

    public override bool CanCast(Hero hero) {
        // The requirement check comes first, so a hero short of points gets only this alert and
        // the target is left unchanged.
        if(hero.spWater < _waterPointsNeeded || hero.spHealing < _healingPointsNeeded) {
            UI.current.Alert("You need at least " + _waterPointsNeeded + " points in Water and Healing to cast " + name);
            return false;
        }

        // With no target the spring is placed on the hero; this must happen before InRange, which
        // reads target.
        if (target is null) {
            target = Hero.current.gameObject;
        }

        if (!CommonChecks())
            return false;
        if (!InRange(target, true))
            return false;

        return true;
    }

    public override void Cast() {
        TriggerCooldown();
        TriggerGlobalCooldown();
        SendAoEAtCoordsToServer(target.transform.position);
        // Stored before CastOnClient, which spawns the effect at castToX and castToY and does not
        // read target again.
        castToX = target.transform.position.x; 
        castToY = target.transform.position.y;
        SetSpellEffectStats();
        CastOnClient(true);
	}
    public override float CalculateDoT() {
        // Scales from Healing points, one of the stats the spell needs.
        dot *= 1 + (Hero.current.spHealing * _dmgHealPerSP);
        dot = Mathf.Floor(dot);
        return dot;
    }
    public override float CalculateSpellDuration() {
        // Rounds to the nearest second: with 20 Water, 10 × (1 + 0.015 × 15) = 12.25, which
        // Mathf.RoundToInt makes 12; Water below 5 gives less than 10.
        return Mathf.RoundToInt(_baseSpellDuration * (1f + _percentSpellDurationIncreasePerSkill * (Hero.current.spWater - _waterPointsNeeded)));
    }

    public override float CalculateAoERange() {
        return _baseAoERange;
    }

    public static float SpellInfoHeal( int skillPoints ) {
        // Preview of the heal for a given skill point count, built from the constant _heal, not
        // the instance's dot field, and floored.
        return Mathf.Floor((1 + (_dmgHealPerSP * skillPoints)) * _heal);
    }

    public static float SpellInfoDuration( int skillPoints ) {
        // Preview counterpart of CalculateSpellDuration that floors instead of rounding; 20 points
        // give floor(12.25) = 12.
        return Mathf.Floor((1f + _percentSpellDurationIncreasePerSkill * (skillPoints - _waterPointsNeeded)) * _baseSpellDuration);
    }

    public override void CastOnClient(bool heros) {
        // The prefab must carry a SpringOfLifeEffect, or GetComponent yields null and the
        // assignments below throw.
        GameObject spellEffectGameObject = GameObject.Instantiate(SpellTypes.current.GetSpellEffect(spellTypeID), new Vector2(castToX, castToY), Quaternion.identity);

        // put together a spell effect component
        SpringOfLifeEffect se = spellEffectGameObject.GetComponent<SpringOfLifeEffect>();
        se.spell = this;
        se.heros = heros;
        se.duration = spellDuration;

        float sizeScale = aoeRange / aoeRange;
        sizeScale--;
        Debug.Log("SpringOfLife.CastOnClient: InstantAtCaster size scaled by " + ((1f+sizeScale) * _heal) + "%");
        spellEffectGameObject.transform.localScale += new Vector3(sizeScale, sizeScale, 0f);
    }
}
