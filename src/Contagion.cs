/*
 * Defines Contagion, an Alchemy skill cast on the caster that poisons nearby enemies over time.
 * CanCast checks Alchemy points and then the base checks. Cast starts both cooldowns, aims at the
 * caster, notifies the server and sets stats. It then copies spellDuration into the hero's
 * Contagion timers and spawns the effect scaled to the area tier. Damage per tick scales with
 * Alchemy points, and the area radius comes from three Alchemy tiers. The static SpellInfo methods
 * compute the same figures for a given point count.
 */
using UnityEngine;

public class Contagion : Spell
{
    public const int _spellTypeID = 23;
    public const float _baseDoT = 20f;
    public const float _cooldownMax = 60.0f;
    public const int _skillPointsNeeded = 10;

    public const float _baseSpellDuration = 20f;
    public const float _baseDotDuration = 3f;

    public const string _description = "Consume a vile contagion which poisons nearby enemies every second. Unfortunately, by infecting yourself your maximum HP is reduced by 20% for the duration of the spell.";

    private Animator anim;
    private bool animSet = false;

    public Contagion() : base()
    {
        this.name = "Contagion";
        this.playerToEnemy = false;
        this.playerToSelf = true;
        this.playerToPlayer = false;
        this.spellTypeID = _spellTypeID;
        this.cooldownID = _spellTypeID;
        this.cooldownMax = _cooldownMax;

        this.dot = _baseDoT;

        this.isMagic = false;
        this.isPhysical = true;
        this.isWeaponSkill = false;

        this.damages = false;
        this.heals = false;

        this.dotPhysical = true;
        this.description = _description;
        this.skillPointsNeeded = _skillPointsNeeded;
        this.spellDuration = _baseSpellDuration;
        this.doTDuration = _baseDotDuration;

        this.spellClasses = new int[] { (int)SpellClasses.alchemy };
    }

    public override bool CanCast(Hero hero)
    {
        if (hero.spAlchemy < _skillPointsNeeded)
        {
            UI.current.Alert("You need at least " + _skillPointsNeeded + " points in Alchemy" + 
                " to cast Contagion");
            return false;
        }

        if (!CommonChecks()) { return false; }

        return true;
    }

    public override void Cast()
    {

        this.TriggerCooldown();
        this.TriggerGlobalCooldown();
        this.target = this.source;
        this.CalculateAoERange();
        this.CalculateSpellDuration();
        this.SendTargetedCastToServer();
        this.SetSpellEffectStats();

        Hero.current.contagionDuration = this.spellDuration;
        Hero.current.contagionRemaining = this.spellDuration;

        this.CastOnClient(true);
    }

    public override void CastOnClient(bool heros)
    {
        GameObject obj = (GameObject)MonoBehaviour.Instantiate(SpellTypes.current.GetSpellEffect(this.spellTypeID),
            (Vector2)new Vector2(this.source.transform.position.x, this.source.transform.position.y), Quaternion.identity);
        ContagionEffect effect = obj.GetComponent<ContagionEffect>();
        effect.spell = this;
        effect.heros = heros;
        effect.source = this.source;
        // Scale grows with the Alchemy range tier, relative to the lowest tier.
        float change = (this.aoeRange / SpellInfoAoERange(0)) - 1;
        obj.transform.localScale += new Vector3(change, change, 0);
    }

    public override float CalculateSpellDuration()
    {
        return spellDuration;
    }

    public override float CalculateDoTDuration()
    {
        return this.doTDuration;
    }

    /// <summary>
    /// Scales the dot field in place and floors it, so the result depends on the field's value at
    /// the time of the call. Starting from the base of 20, the multiplier 1 + Alchemy points ×
    /// _dmgHealPerSP is applied once.
    /// </summary>
    public override float CalculateDoT()
    {
        this.dot *= (1f + Hero.current.spAlchemy * _dmgHealPerSP);
        this.dot = Mathf.Floor(this.dot);
        return this.dot;
    }

    /// <summary>
    /// Exactly 20 Alchemy points give 2.5. Any other value of 15 or more gives 2.0. Anything lower,
    /// including 0, gives 1.5.
    /// </summary>
    public override float CalculateAoERange()
    {
        
        if (Hero.current.spAlchemy == 20)
        {
            return 2.5f;
        }
        else if (Hero.current.spAlchemy >= 15)
        {
            return 2.0f;
        }
        else { return 1.5f; }
    }

    /// <summary>
    /// Uses the same tiers as CalculateAoERange, but for a given point count, so the info panel
    /// matches the live value at equal points.
    /// </summary>
    public static float SpellInfoAoERange(int skillPoints)
    {

        if (skillPoints == 20)
        {
            return 2.5f;
        }
        else if (skillPoints >= 15)
        {
            return 2.0f;
        }
        else { return 1.5f; }
    }

    /// <summary>
    /// Used to display damage on spell info before cast
    /// </summary>
    public static float SpellInfoDoT(int skillPoints)
    {
        // Computed from the constant base of 20 rather than the dot field, then floored.
        return Mathf.Floor((1f + _dmgHealPerSP * skillPoints) * _baseDoT);
    }

}
