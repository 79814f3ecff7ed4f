/*
 * Speed buff spell cast on the caster. CanCast checks Charisma points and then the common
 * conditions. Cast starts both cooldowns, tells the server, records the buff timer on the hero and
 * spawns the visual effect. Its duration scales with the hero's rallying cry bonus.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class WatchHowISoar : Spell
{
    public const int _spellTypeID = 48;
    public const float _cooldownMax = 30;
    public const int _skillPointsNeeded = 10;
    public const float _baseSpellDuration = 10;
    public const float _baseAoERange = 15;
    public const float _speedMultiplier = 1.1f;
    public const string _description = "Rallying Cry: Get you team's adrenaline pumping, increasing movement speed by 5% for self & allies within 15 meters.";


    public WatchHowISoar() : base()
    {
        name = "Watch How I Soar!";
        playerToSelf = true;
        spellTypeID = _spellTypeID;
        // The cooldown is keyed by this spell's own type ID, 48.
        cooldownID = WatchHowISoar._spellTypeID;
        cooldownMax = WatchHowISoar._cooldownMax;
        spellDuration = WatchHowISoar._baseSpellDuration;
        isMagic = false;
        isPhysical = false;
        isWeaponSkill = false;
        damages = false;
        heals = false;
        description = WatchHowISoar._description;
        skillPointsNeeded = WatchHowISoar._skillPointsNeeded;
        aoeRange = WatchHowISoar._baseAoERange;
        spellClasses = new int[] {11};
    }

    public override bool CanCast(Hero hero)
    {
        // Does hero have the appropriate skill points
        if (hero.spCharisma < _skillPointsNeeded)
        {
            UI.current.Alert("You need at least 10 points in Charisma to cast Watch How I Soar!");
            return false;
        }

        // Skill points are checked first, so a hero short on Charisma sees that alert before any
        // common-check failure.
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
        target = Hero.current.gameObject;

        SendTargetedCastToServer();

        SetSpellEffectStats();

        // The duration is stored on the hero, and the remaining time starts at the full value. A
        // 12 s duration sets both fields to 12.
        Hero.current.watchHowISoarDuration = CalculateSpellDuration();
        Hero.current.watchHowISoarRemaining = Hero.current.watchHowISoarDuration;

        CastOnClient(heros: true);
    }

    public override void CastOnClient(bool heros)
    {
        // Instantiate spell at center of mass of source
        GameObject ffEffectGO = GameObject.Instantiate(SpellTypes.current.GetSpellEffect(spellTypeID), new Vector2(source.transform.position.x, source.transform.position.y), Quaternion.identity) as GameObject;
        WatchHowISoarEffect ffEffect = ffEffectGO.GetComponent<WatchHowISoarEffect>();


        // Pass relevant information to spell behavior
        ffEffect.spell = this;
        ffEffect.heros = heros;
        ffEffect.duration = 0;
        ffEffect.source = source;
    }

    public override float CalculateSpellDuration()
    {
        // The 10 s base times one plus the hero's bonus, floored. A bonus of 0.25 gives 12.5,
        // which floors to 12.
        return Mathf.Floor(spellDuration * (1 + (float)Hero.current.rallyingCryIncrease));
    }

    public static float SpellInfoDuration(int skillPoints)
    {
        // Preview for spell info. It uses the same formula, but takes a given skill point count at
        // _rcPerCharisma per point instead of the hero's current bonus.
        return Mathf.Floor(_baseSpellDuration * (1 + (_rcPerCharisma * skillPoints)));
    }
}
