/*
 * Self-cast defensive buff that needs Shield and Water points plus an equipped shield. Cast starts
 * both cooldowns, makes the caster the target, informs the server, writes a fixed 20 s timer onto
 * the hero and spawns the effect at the caster.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class WaterProof : Spell
{
    public const int _spellTypeID = 213;
    public const float _cooldownMax = 10;
    public const int _shieldPointsNeeded = 5;
    public const int _waterPointsNeeded = 5;
    public const float _baseSpellDuration = 20;

    public const string _description = "Stay dry as a bone. While active, water damage reduced by 25-50%. Also prevents drench and push from water spells. \n\tRequires shield eqipped.";


    public WaterProof() : base()
    {
        name = "Water Proof";
        playerToEnemy = false;
        playerToSelf = true;
        playerToPlayer = false;
        spellTypeID = _spellTypeID;
        cooldownID = WaterProof._spellTypeID;
        cooldownMax = WaterProof._cooldownMax;
        spellDuration = WaterProof._baseSpellDuration;
        isMagic = false;
        isPhysical = false;
        isWeaponSkill = false;
        damages = false;
        heals = false;
        description = WaterProof._description;

        spellClasses = new int[] { 1, 6 };
    }

    public override bool CanCast(Hero hero)
    {
        // Does hero have the appropriate skill points
        if (hero.spShield < WaterProof._shieldPointsNeeded || hero.spWater < WaterProof._waterPointsNeeded)
        {
            // Both thresholds are 5, so the single number in the message fits both skills.
            UI.current.Alert("You need at least " + WaterProof._shieldPointsNeeded + " points in Shields and Water to cast " + name);
            return false;
        }

        // Have shields equipped
        List<int> shieldType = new List<int> { 20 };
        // The list holds one type, 20; an equipped item of that type passes this check.
        if (!SpellWeaponEquippedAny(shieldType))
        {
            UI.current.Alert("Equipped shield required to cast " + name);
            return false;
        }

        // Each failing check returns false at once, so only the first failure is reported.
        if (!CommonChecks())
        {
            return false;
        }

        return true;
    }

    public override void Cast()
    {
        TriggerCooldown();
        TriggerGlobalCooldown();

        // Target self
        target = source;

        // target was set to source just before, so the server receives the caster as the target.
        SendTargetedCastToServer();

        SetSpellEffectStats();

        // The unscaled spellDuration, 20 s, is used for both the total and the remaining time.
        Hero.current.waterProofDuration = spellDuration;
        Hero.current.waterProofRemaining = spellDuration;

        CastOnClient(heros: true);
    }

    public override void CastOnClient(bool heros)
    {
        // Instantiate spell at center of mass of source
        GameObject waterProofGO = GameObject.Instantiate(SpellTypes.current.GetSpellEffect(spellTypeID), new Vector2(source.transform.position.x, source.transform.position.y), Quaternion.identity) as GameObject;
        WaterProofEffect waterProofEffect = waterProofGO.GetComponent<WaterProofEffect>();


        // Pass relevant information to spell behavior
        waterProofEffect.spell = this;
        waterProofEffect.heros = heros;
        // The effect is given only the caster and this spell, with no target.
        waterProofEffect.source = source;
    }

}
