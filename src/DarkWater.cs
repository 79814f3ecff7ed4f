using UnityEngine;

public class DarkWater : Spell {
    /*
        Heroic Ability
        Aoe DoT around Hero and any current Summons.

        Dark Water: Dark Magic + Water
        Spell Type ID: 240
        Description: Definitely not potable.
            Drenches all enemies within 2 meters of each summon. 
            Drench lasts 1 second for every 10 dread the target has.
        Cooldown: 20s
        Requires 5 points in both Water and Dark Magic.
    */
    public const int _spellTypeID = 240;
    public const float _cooldownMax = 20f;
    public const int _waterPointsNeeded = 5;
    public const int _darkMagicPointsNeeded = 5;
    public const string _description =
        "Definitely not potable." +
        "\n\tDrenches all enemies within 2 meters of each summon. Drench lasts 1 second for every 10 dread the target has.";

    private Animator anim;

    private bool animSet;

    public DarkWater() {
        name = "Dark Water";
        playerToEnemy = false;
        playerToSelf = true;
        playerToPlayer = false;
        spellTypeID = _spellTypeID;
        cooldownID = _spellTypeID;
        cooldownMax = _cooldownMax;
        isMagic = true;
        isPhysical = false;
        isWeaponSkill = false;
        damages = false;
        heals = false;
        description = _description;
        spellClasses = new int[] {
            (int)SpellClasses.water,
            (int)SpellClasses.darkMagic
        };
    }

    /// <summary>
    /// Casting is blocked if either school is below 5. The alert names only the Water threshold, so
    /// it assumes both constants stay equal.
    /// </summary>
    public override bool CanCast(Hero hero) {
        if (hero.spWater < _waterPointsNeeded || hero.spDarkMagic < _darkMagicPointsNeeded) {
            UI.current.Alert("You need at least " + _waterPointsNeeded.ToString() + " points in Water and Dark Magic to cast " + name);
            return false;
        }

        if (!CommonChecks()) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Cooldowns start before the server is told, so a cast always costs its cooldown. The target
    /// is set to the caster because this is a self spell centred on the hero.
    /// </summary>
    public override void Cast() {
        TriggerCooldown();
        TriggerGlobalCooldown();
        // The target must be set before SendTargetedCastToServer, which sends the current target.
        target = source;
        SendTargetedCastToServer();
        // Stats are set after the server call and before CastOnClient, because the effect copies
        // spellDuration.
        SetSpellEffectStats();
        CastOnClient(true);
    }

    /// <summary>
    /// The effect spawns at the caster's 2D position with no rotation. The duration is copied when
    /// the effect is created.
    /// </summary>
    public override void CastOnClient(bool heros) {
        DarkWaterEffect effect = GameObject.Instantiate(
            SpellTypes.current.GetSpellEffect(spellTypeID),
            new Vector2(source.transform.position.x, source.transform.position.y),
            Quaternion.identity
        ).GetComponent<DarkWaterEffect>();
        effect.spell = this;
        effect.heros = heros;
        effect.duration = spellDuration;
        effect.source = source;
    }
}
