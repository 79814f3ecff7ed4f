/*
 * Defines a water spell that places a siren effect at a chosen character. CanCast fills in a
 * missing target with the local hero, then checks Water points, the shared checks and range. Cast
 * starts both cooldowns and reports an area cast at the target's position to the server. It then
 * fills in effect stats and spawns the effect locally through CastOnClient. The static SpellInfo
 * methods give preview numbers from a skill point count.
 */
using UnityEngine;

public class SirenOfTheSea : Spell {
    public const int _spellTypeID = 33;
    const float _baseRange = 15f;
    const float _cooldownMax = 60f;
    const int _skillPointsNeeded = 10;
    const float _baseHP = 100f;
    public const string _description = "Summon a siren of the sea at the selected friend or foe to lure in enemies. Relects some damage back at enemy generating high Impact.";
    public SirenOfTheSea () {
        this.name = "Siren of the Sea";
        this.range = _baseRange;
        this.spellTypeID = _spellTypeID;
        this.cooldownID = _spellTypeID;
        this.cooldownMax = _cooldownMax;
        this.isMagic = true;
        this.isPhysical = false;
        this.damages = false;
        this.heals = false;
        this.description = _description;
        this.skillPointsNeeded = _skillPointsNeeded;
        this.range = _baseRange;
        this.spellClasses = new int[] {(int)SpellClasses.water};
    }

    public override bool CanCast (Hero hero) {
        if (this.target == null) {
            this.target = Hero.current.gameObject; //Select self for self-target calls
        }
        // The point check reads the passed hero, while the duration below reads Hero.current.
        if (hero.spWater < _skillPointsNeeded) {
            UI.current.Alert("You need at least " + _skillPointsNeeded + " points in Water to cast Siren of the Sea");
            return false;
        }
        if (!CommonChecks()) { return false; }
        if (!InRange(this.target, true)) { return false; } //Checking range for tracking
        return true;
    }

    public override void Cast () {
        TriggerCooldown();
        TriggerGlobalCooldown();
        SendAoEAtCoordsToServer(this.target.transform.position);
        this.SetSpellEffectStats();
        CastOnClient(true);
    }

    /// <summary>
    /// Duration equals the local hero's Water points, so 12 points gives 12.
    /// </summary>
    public override float CalculateSpellDuration () {
        return Hero.current.spWater;
    }

    /// <summary>
    /// Health grows linearly at 100 per point, so 10 points gives 1000.
    /// </summary>
    public static float SpellInfoHP (int skillPoints) {
        return _baseHP * skillPoints;
    }

    public static float SpellInfoDuration (int skillPoints) {
        return (float)skillPoints;
    }

    /// <summary>
    /// Spawns the prefab at the target's x and y, which CanCast may have set to the hero itself,
    /// and hands it this spell, the heros flag and the source.
    /// </summary>
    public override void CastOnClient (bool heros) {
        UnityEngine.GameObject spellEffect = GameObject.Instantiate(
            SpellTypes.current.GetSpellEffect(this.spellTypeID), 
            new Vector2(target.transform.position.x, target.transform.position.y),
            Quaternion.identity);
        SirenOfTheSeaEffect sote = spellEffect.GetComponent<SirenOfTheSeaEffect>();
        sote.spell = this;
        sote.heros = heros;
        sote.source = source;
    }
}
