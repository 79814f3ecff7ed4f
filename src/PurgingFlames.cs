/*
 * Defines a fire-and-healing area spell cast around the caster, with no target needed. CanCast
 * needs 5 points in both Fire and Healing plus the shared checks. Cast spends the cooldowns, sends
 * an area cast to the server, sets the effect stats and spawns a local effect whose size follows
 * the current aoeRange. The area grows with Healing points and the burn grows with Fire points.
 * The static SpellInfo methods give the same figures for display.
 */
using UnityEngine;

public class PurgingFlames : Spell {
    public const int _spellTypeID = 236;
    public const float _aoeRange = 5; //meters
    public const float _cooldownMax = 10f;
    public const int _firePointsNeeded = 5;
    public const int _healingPointsNeeded = 5;
    public const float _dot = 50;
    public const float _baseDuration = 3f;
    public const float _percentRangeIncreasePerSkill = 0.05f;

    public const string _description = "Purity through fire! Burns all enemies and removes all negative effects from allies within 5 meters.";

    public PurgingFlames() {
        aoeRange = _aoeRange;
        name = "Purging Flames";
        playerToEnemy = true;
        spellTypeID = _spellTypeID;
        cooldownID = _spellTypeID;
        cooldownMax = _cooldownMax;
        isMagic = true;
        isPhysical = false;
        isWeaponSkill = false;
        damages = true;
        heals = false;
        description = _description;
        doTDuration = _baseDuration;
        // Flagged as an area spell that needs no target; Cast here never reads a target.
        aoeWithoutTarget = true;
        spellClasses = new int[] { (int)SpellClasses.fire, (int)SpellClasses.healing };
    }

    public override bool CanCast(Hero hero) {
        if (hero.spFire < _firePointsNeeded || hero.spHealing < _healingPointsNeeded) { UI.current.Alert("You need at least 5 points in Fire and Healing to cast " + name); return false; }
        if (!CommonChecks()) { return false; }
        return true;
    }

    public override void Cast() {
        TriggerCooldown();
        TriggerGlobalCooldown();

        SendAoECastToServer();

        SetSpellEffectStats();
        CastOnClient(true);
    }

    public override void CastOnClient(bool heros) {
        GameObject effect = GameObject.Instantiate(SpellTypes.current.GetSpellEffect(spellTypeID), new Vector2(source.transform.position.x, source.transform.position.y), Quaternion.identity);
        PurgingFlamesEffect spellEffect = effect.GetComponent<PurgingFlamesEffect>();
        spellEffect.spell = this;
        spellEffect.heros = heros;
        spellEffect.source = source;

        // The offset is added to the prefab's existing scale, so at the base 5 m it is 0. An
        // aoeRange of 7.5 m gives 7.5 / 5 − 1 = 0.5, which turns a unit-scale prefab into 1.5 in x
        // and y; z is left as is.
        float scale = (aoeRange / _aoeRange) - 1;
        Debug.Log("PurgingFlames.CastOnClient: InstantAtCaster size scaled by " + ((1 + scale) * 100).ToString() + "%");
        effect.transform.localScale += new Vector3(scale, scale, 0);
    }
    
    public override float CalculateDoT() {
        // Multiplies the dot field in place by the Fire scaling, then floors it.
        dot *= (1 + (Hero.current.spFire * _dmgHealPerSP));
        dot = Mathf.Floor(dot);
        return dot;
    }

    public override float CalculateAoERange() {
        // Each Healing point above 5 widens the area by 5 %. For example, 15 points on a 5 m
        // aoeRange give 5 × (1 + 0.05 × 10) = 7.5 m. The result is returned, not stored.
        float result = aoeRange * (1 + (_percentRangeIncreasePerSkill * (Hero.current.spHealing - _healingPointsNeeded)));
        Debug.Log("PurgingFlames.CalculateAoERange: Purging Flames AoE Range will be " + result.ToString() + " meters");
        return result;
    }

    public static float SpellInfoAoE(int skillPoints) {
        // Same formula on the 5 m base, floored for display: 15 points show 7.
        return Mathf.Floor((1 + (_percentRangeIncreasePerSkill * (skillPoints - _healingPointsNeeded))) * _aoeRange);
    }

    public static float SpellInfoDoT(int skillPoints) {
        // Display burn built from the 50 base, scaled by the given points and floored.
        return Mathf.Floor((1 + (_dmgHealPerSP * skillPoints)) * _dot);
    }
}
