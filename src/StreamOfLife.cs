/*
 * Defines Stream of Life, a heal over time centred on a friendly target and reaching heroes around
 * it, needing 10 Healing points. CanCast swaps a missing or enemy target for the caster before the
 * point, shared and range checks. Cast triggers the cooldowns, informs the server, sets the stats
 * and spawns the effect at the target. Each Healing point above 10 widens the area by 10% of its
 * base, and CastOnClient scales the prefab to match.
 */
using UnityEngine;

public class StreamOfLife: Spell
{
    public const int _spellTypeID = 43;
    public const float _cooldownMax = 8f;

    public const int _skillPointsNeeded = 10;

    /// <summary>
    /// The instant heal is zero; the healing comes from the hot value that CalculateHoT scales.
    /// </summary>
    public const float _baseHeal = 0.0f;
    public const float _baseHot = 100f;

    public const float _baseRange = 15f;
    public const float _baseAoERange = 2.5f;
    public const float _percentAoERangeIncreasePerSkill = .1f;

    public const string _description = "Direct life to flow slowly into your target and surrounding heroes over 3s.\n\tGenerates less Impact than Direct Intervention.";

    public StreamOfLife() {
        name = "Stream of Life";
        playerToPlayer = true;
        playerToSelf = true;
        spellTypeID = _spellTypeID;
        cooldownID = _spellTypeID;
        cooldownMax = _cooldownMax;
 
        isMagic = true;
        isPhysical = false;
        isWeaponSkill = false;
        damages = false;
        heals = true;
        description = _description;

        skillPointsNeeded = _skillPointsNeeded;

        heal = _baseHeal;
        range = _baseRange;
        aoeRange = _baseAoERange;

        spellClasses = new int[] { 9 };
    }

    public override bool CanCast(Hero hero) {
        // The target is redirected before the skill check, so even a cast rejected for lack of
        // points leaves the hero as target.
        if (target == null) {
            Debug.Log("StreamOfLife->CanCast: No target selected, target is now the hero");
            target = Hero.current.gameObject;
        } else if (target.GetComponent<Inhabitant>().isEnemy) {
            target = Hero.current.gameObject;
        }
        if (hero.spHealing < _skillPointsNeeded) {
            UI.current.Alert("You need at least " + _skillPointsNeeded +  " points in Healing to cast Stream of Life");
            return false;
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
        SendTargetedCastToServer();
        SetSpellEffectStats();

        CastOnClient(true);
    }

    public override void CastOnClient(bool heros) {
        GameObject spellEffectGameObject = GameObject.Instantiate(SpellTypes.current.GetSpellEffect(spellTypeID), new Vector2(target.transform.position.x, target.transform.position.y), Quaternion.identity);
        // put together a spell effect component
        StreamOfLifeEffect se = spellEffectGameObject.GetComponent<StreamOfLifeEffect>();
        se.spell = this;
        se.heros = heros;
        se.duration = 0f;        
        se.source = source;
        se.target = target;

        // The prefab is sized for the base area and grows with the area from CalculateAoERange.
        float sizeScale = aoeRange / _baseAoERange;
        // Example: aoeRange 3.75 gives 3.75 / 2.5 = 1.5, minus 1 is 0.5, and adding 0.5 to a
        // prefab at scale 1 yields 1.5; at the base 2.5 the scale is unchanged.
        sizeScale--;

        Debug.Log("StreamOfLife->CastOnClient: AoE size scaled by " + ((1f + sizeScale) * _baseHot) + "%");
        
        spellEffectGameObject.transform.localScale += new Vector3(sizeScale, sizeScale, 0);

    }

    public override float CalculateHoT() {
        // Scales the hot field in place by Healing points and floors it, so a second call applies
        // the factor again.
        hot *= 1 + (Hero.current.spHealing * _dmgHealPerSP);
        hot = Mathf.Floor(hot);
        return hot;
    }

    public override float CalculateAoERange() {        
        // Grows from the aoeRange field: with aoeRange 2.5 and 15 Healing, 2.5 × (1 + 0.1 × 5) =
        // 3.75 meters, and fewer than 10 points would shrink it.
        float cAoE = aoeRange * (1f + (_percentAoERangeIncreasePerSkill * (Hero.current.spHealing - _skillPointsNeeded)));
        Debug.Log("StreamOfLife->CalculateAoERange: Stream of Life AoE Range will be " + cAoE + " meters");
        return (float)cAoE;
    }

    /// <summary>
    /// Preview of the healing over time from _baseHot, floored.
    /// </summary>
    public static float SpellInfoHoT(int skillPoints) { return Mathf.Floor((1f + (skillPoints * _dmgHealPerSP)) * _baseHot); }
    /// <summary>
    /// Rounds to whole meters, so the 3.75 from 15 points shows as 4.
    /// </summary>
    public static float SpellInfoAoE(int skillPoints) { return Mathf.Round((1 + (_percentAoERangeIncreasePerSkill * (skillPoints - _skillPointsNeeded))) * _baseAoERange); }
}
