/*
 * Resurrection spell for a dead target and the allies around it. CanCast requires 20 Healing
 * points, passing common checks, the target being in range and the target being dead. Cast starts
 * the cooldowns, informs the server and sets stats, then spawns the effect at the target's
 * position.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class WillOfTheGods : Spell
{
    public const int _spellTypeID = 45;
    public const float _cooldownMax = 180;
    public const int _skillPointsNeeded = 20;
    public const float _baseRange = 10;
    public const float _baseAoERange = 3;


    public const string _description = "Beseech the gods to restore life to a dead target and surrounding allies.\n\tRestores 25% of the fallen players' max HP upon resurrection.\n\tLet us hope the gods are on your side";


    public WillOfTheGods() : base()
    {
        name = "Will Of the Gods";
        playerToPlayer = true;
        playerToSelf = true;    // For testing
        spellTypeID = _spellTypeID;
        cooldownID = _spellTypeID;
        cooldownMax = _cooldownMax;
        isMagic = true;
        isPhysical = false;
        isWeaponSkill = false;
        damages = false;
        heals = false;
        canCastOnDead = true;
        description = _description;
        skillPointsNeeded = _skillPointsNeeded;
        range = _baseRange;
        aoeRange = _baseAoERange * 1; // *1 for quick hotfix
        spellClasses = new int[] { 9 }; // healing=Priest9

    }

    public override bool CanCast(Hero hero)
    {
        // Does hero have the appropriate skill points
        if (hero.spHealing < _skillPointsNeeded)
        {
            UI.current.Alert("You need at least 20 points in Healing to cast Will of the Gods");
            return false;
        }

        if (!CommonChecks()) return false;

        // InRange reads target before the alive check, so a target must already be chosen. The
        // target must also carry an Inhabitant component for the next check.
        if (!InRange(target, true)) return false;

        // Character alive?
        if (target.GetComponent<Inhabitant>().alive)
        {
            // Only a target whose alive flag is false gets past this point.
            UI.current.Alert("Spell can only be cast on dead players.");
            return false;
        }

        return true;
    }


    public override void Cast()
    {
        // Cooldowns start first, so they are already running if a later step throws.
        TriggerCooldown();
        TriggerGlobalCooldown();

        SendTargetedCastToServer();

        SetSpellEffectStats();

        CastOnClient(heros: true);

    }

    public override void CastOnClient(bool heros)
    {
        // Instantiate spell at center of mass of target
        GameObject willOfTheGodsEffectGO = GameObject.Instantiate(SpellTypes.current.GetSpellEffect(spellTypeID), new Vector2(target.transform.position.x, target.transform.position.y), Quaternion.identity) as GameObject;
        WillOfTheGodsEffect willOfTheGodsEffect = willOfTheGodsEffectGO.GetComponent<WillOfTheGodsEffect>();


        // Pass relevant information to spell behavior
        willOfTheGodsEffect.spell = this;
        willOfTheGodsEffect.heros = heros;
        willOfTheGodsEffect.duration = 0;
        willOfTheGodsEffect.source = source;
        willOfTheGodsEffect.target = target;

        // Scale AoE effect
        float scaleFactor = aoeRange / (aoeRange * 1);
        // aoeRange divided by itself is 1 for any nonzero range. With aoeRange 3 the factor
        // becomes 0 here, the log reports 100% and localScale is left unchanged.
        scaleFactor -= 1; // 0->1 used for scale increase
        Debug.Log("WillOfTheGods->CastOnClient: AoE size scaled by " + ((1 + (scaleFactor)) * 100).ToString() + "%");
        // Only x and y grow, so the z scale stays as it was set on the prefab.
        willOfTheGodsEffectGO.transform.localScale += new Vector3(scaleFactor, scaleFactor, 0);
    }


}
