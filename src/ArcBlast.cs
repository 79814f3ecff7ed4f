/*
 * Runs a lightning spell that is aimed at an enemy and hits an area around it. CanCast requires 5
 * Lightning points, the shared checks and range to the hero's selection. Cast reports to the
 * server, sets stats and spawns the visual at the target, and it only starts cooldowns when the
 * target still exists. The damage and AoE formulas scale with the current hero's Lightning points,
 * and the static SpellInfo methods repeat them from a given point count for display.
 */
using UnityEngine;

public class ArcBlast : Spell {
    public const int _spellTypeID = 37;
    public const float _baseRange = 15f;
    public const float _cooldownMax = 5f;
    public const int _skillPointsNeeded = 5;
    public const float _baseHitDmg = 10f;
    public const float _baseAoERange = 2.5f;
    public const float _percentAoERangeIncreasePerSkill = 0.05f;
    public const string _description = "Detonates any stacks of Potential Energy on targets in the area.\n\tUpon detonation, each target is dealt spell damage for each stack of PE on it. Each stack of PE also has a 5% chance to trigger all cooldowns and 10% chance to trigger one cooldown on the target.";

    public ArcBlast() {
        range = _baseRange;
        name = "Arc Blast";
        playerToEnemy = true;
        spellTypeID = _spellTypeID;
        cooldownID = _spellTypeID;
        cooldownMax = _cooldownMax;
        isMagic = true;
        isPhysical = false;
        dotMagic = true;
        damages = true;
        heals = false;
        description = _description;
        skillPointsNeeded = _skillPointsNeeded;
        damage = _baseHitDmg;
        aoeRange = _baseAoERange;
        spellClasses = new int[] { 7 };
    }

    public override bool CanCast(Hero hero) {
        if (hero.spLightning < _skillPointsNeeded) {
            UI.current.Alert("You need at least 5 points in Lightning to cast Arc Blast");
            return false;
        }

        if (!CommonChecks()) {
            return false;
        }

        // Target has to be in range before we do anything:
        if (!InRange(Hero.current.selectedGameObject, true)) {
            return false;
        }

        return true;
    }

    public override void Cast() {
        // If the target is gone, nothing is sent and no cooldown starts, so a failed cast costs
        // nothing.
        if (target != null) {
            SendTargetedCastToServer();
            SetSpellEffectStats();

            // The effect is aoe but at the target, not the caster:
            CastOnClient(true);

            TriggerCooldown();
            TriggerGlobalCooldown();
            Hero.current.GetNextSpellId();
        } else {
            Debug.Log("ArcBlast->Cast: Target already died");
        }
    }

    public override void CastOnClient(bool heros) {
        GameObject spellEffect = GameObject.Instantiate(SpellTypes.current.GetSpellEffect(spellTypeID), new Vector2(target.transform.position.x, target.transform.position.y), Quaternion.identity);
        ArcBlastEffect spellEffectScript = spellEffect.GetComponent<ArcBlastEffect>();
        spellEffectScript.spell = this;
        spellEffectScript.heros = heros;
        spellEffectScript.duration = 0;
        spellEffectScript.target = target;
        
        // The ratio minus one is added to the prefab's scale, so aoeRange 3 gives 3 / 2.5 = 1.2,
        // an increase of 0.2, and a unit-scale prefab ends at 1.2, logged as 120%.
        float scale = aoeRange / _baseAoERange;
        scale--;
        spellEffectScript.transform.localScale += new Vector3(scale, scale, 0);

        Debug.Log("ArcBlast->CastOnClient: InstantAtCaster size scaled by " + ((1 + scale) * 100).ToString() + "%");
    }

    public override float CalculateDamage() {
        // The result is floored, while SpellInfoDamage rounds the same product, so the two can
        // differ by one point.
        return Mathf.Floor(damage * (1 + (Hero.current.spLightning * _dmgHealPerSP)));
    }

    public override float CalculateAoERange() {
        // This adds 5% per Lightning point above five; 9 points give 2.5 × (1 + 0.05 × 4) = 3
        // meters, and exactly five leaves aoeRange unchanged.
        float returnVal = aoeRange * (1 + (_percentAoERangeIncreasePerSkill * (Hero.current.spLightning - 5)));
        Debug.Log("ArcBlast->CalculateAoERange: ArcBlast AoE Range will be " + returnVal.ToString() + " meters");

        return returnVal;
    }

    public static float SpellInfoAoE(int skillPoints) {
        // The result is floored to whole meters, so 15 points give 1.5 × 2.5 = 3.75, shown as 3.
        return Mathf.Floor((1 + (_percentAoERangeIncreasePerSkill * (skillPoints - 5))) * _baseAoERange);
    }

    public static float SpellInfoDamage(int skillPoints) {
        return Mathf.Round((1 + (skillPoints * _dmgHealPerSP)) * _baseHitDmg);
    }
}
