/*
 * Heals one friendly target. CanCast picks or corrects the target before checking Healing points,
 * the shared checks and range. Cast starts both cooldowns and tells the server before spawning the
 * local effect. The heal starts from a base of 400 scaled by Healing points. The static preview
 * applies the same scaling to the constant base and does not touch instance state.
 */
using UnityEngine;
using System;

/*
    Spell Type ID: 42   
    Eligible for hotbar
    Healing spell on any single target.
    15 meter range
    Requires 5 points in Healing
    Mechanics: 
        cast on self or other hero whom has the Hero class.
        creates a DirectInterventionEffect on the target.
*/
public class DirectIntervention : Spell {
    public const int _spellTypeID = 42;
    public const float _cooldownMax = 15;
    public const int _skillPointsNeeded = 5;
    public const float _baseHeal = 400;
    public const float _baseRange = 15;
    public const string _description = 
        "Call upon the gods to intervene directly into the affairs of man, healing the target." +
        "\n\tGenerates a large amount of Impact towards the caster.";

    public DirectIntervention() {
        name = "Direct Intervention";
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
        spellClasses = new int[1]{9};
    }

    public override bool CanCast(Hero hero) {
        // Heal any hero unit or npc
        if (target == null) {
            Debug.Log("DirectIntervention->CanCast: No target selected, target is now the hero");
            target = Hero.current.gameObject;
            Debug.Log("DirectIntervention->CanCast: target is now" + target.gameObject.name);
        } else if (target.GetComponent<Inhabitant>().isEnemy) {
            target = Hero.current.gameObject;
        }
        if (hero.spHealing < _skillPointsNeeded) {
            UI.current.Alert("You need at least " + _skillPointsNeeded.ToString() + " points in Healing to cast Direct Intervention");
            return false;
        }

        if (!CommonChecks()) {
            return false;
        }
        if (!InRange(target, true)) {
            return false;
        }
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
        DirectInterventionEffect effect = GameObject.Instantiate(
            SpellTypes.current.GetSpellEffect(spellTypeID),
            new Vector2(source.transform.position.x, source.transform.position.y),
            Quaternion.identity
        ).GetComponent<DirectInterventionEffect>();
        effect.spell = this;
        effect.heros = heros;
        // The effect is placed at the caster but is also handed the target, and its duration is
        // fixed at 1 rather than taken from spellDuration.
        effect.duration = 1;
        effect.source = source;
        effect.target = target;
    }

    public override float CalculateHeal() {
        // Scales the stored heal field in place, so a second call scales an already scaled value.
        // With base 400 and a per-point rate r, one call gives floor(400 × (1 + points × r)).
        heal = heal * (1 + (Hero.current.spHealing * _dmgHealPerSP));
        heal = Mathf.Floor(heal);
        return heal;
    }

    public static float SpellInfoHeal(int skillPoints) {
        return Mathf.Floor((1 + (skillPoints * _dmgHealPerSP)) * _baseHeal);
    }
}
