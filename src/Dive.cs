/*
 * Shield charge at a selected enemy. CanCast checks Shield points, an equipped shield, the shared
 * checks and range to the selected object. Cast then notifies the server and spawns a DiveEffect
 * holding speed 20, the source and the target. Only after that does it start the cooldowns and
 * advance the hero's spell id. Range grows with Shield points above 15, while damage stays at the
 * flat base of 50.
 */
using System.Collections.Generic;
using UnityEngine;

public class Dive : Spell {
    public const int _spellTypeID = 9;
    public const float _baseRange = 10;
    public const float _cooldownMax = 10;
    public const int _skillPointsNeeded = 15;
    public const float _percentRangeIncreasePerSkill = 0.2f;
    public const float _impactIncrease = 0.2f;
    public const float _baseHitDmg = 50;
    public const float _speed = 20;
    public const string _description = 
        "Dive at your target, hitting it with your shield and increasing impact on it by 20%" +
        "\n\tRequires a shield be equipped";

    public Dive() {
        range = _baseRange;
        name = "Dive";
        playerToEnemy = true;
        spellTypeID = _spellTypeID;
        cooldownID = _spellTypeID;
        cooldownMax = _cooldownMax;
        damage = _baseHitDmg;
        speed = _speed;
        isMagic = false;
        isPhysical = true;
        damages = true;
        description = _description;
        skillPointsNeeded = _skillPointsNeeded;
        spellClasses = new int[1]{
            (int)SpellClasses.shield
        };
        spellWeapons = new List<int>() { (int)Item.SubType.shield };
    }

    public override bool CanCast(Hero hero) {
        if (hero.spShield < _skillPointsNeeded) {
            UI.current.Alert("You need at least " + _skillPointsNeeded.ToString() + " points in Shields to cast Dive");
            return false;
        }

        if (!SpellWeaponEquippedAny(spellWeapons)) {
            UI.current.Alert("Equipped shield required to cast " + name);
            return false;
        }

        if (!CommonChecks()) {
            return false;
        }

        if (!InRange(Hero.current.selectedGameObject, true)) {
            return false;
        }

        return true;
    }

    public override float CalculateRange() {
        // Each point above the 15 required adds 20% of the base range, so 20 points gives (1 + 5 ×
        // 0.2) × 10 = 20 and exactly 15 points gives the base 10.
        return (1 + ((Hero.current.spShield - _skillPointsNeeded) * _percentRangeIncreasePerSkill)) * range;
    }

    public override void Cast() {
        // A target that died between CanCast and Cast leaves this null, and then nothing is sent
        // and no cooldown is spent.
        if (target != null) {
            Hero.current.spellMoving = true;
            SendTargetedCastToServer();
            SetSpellEffectStats();
            CastOnClient(true);
            TriggerCooldown();
            TriggerGlobalCooldown();
            Hero.current.GetNextSpellId();
        } else {
            Debug.Log("Dive->Cast: Target already died");
        }
    }

    public override void CastOnClient(bool heros) {
        DiveEffect effect = GameObject.Instantiate(
            SpellTypes.current.GetSpellEffect(spellTypeID),
            new Vector2(source.transform.position.x, source.transform.position.y),
            Quaternion.identity
        ).GetComponent<DiveEffect>();
        effect.spell = this;
        effect.heros = heros;
        effect.speed = speed;
        effect.source = source;
        effect.target = target;
    }

    public override float CalculateDamage() {
        // No skill scaling applies here, so the floor of the base 50 is simply 50.
        return Mathf.Floor(damage);
    }

    /// <summary>
    /// The floor applies to the product. For example, 17 points gives
    /// floor(1.4 * 10) = 14, matching CalculateRange.
    /// </summary>
    public static float SpellInfoRange(int skillPoints) {
        // Below 15 points the factor drops under 1, so 10 points gives floor((1 - 5 × 0.2) × 10) =
        // 0.
        return Mathf.Floor((1 + ((skillPoints - _skillPointsNeeded) * _percentRangeIncreasePerSkill)) * _baseRange);
    }
}
