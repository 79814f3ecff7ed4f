using UnityEngine;

/*
    Eligable for hotbar
    Energize
        Spell Type ID: 38
        15 meter range
        Unit Effects:
            Ofensive Effects:
                Self:
                    Each stack of Energize gives a stack of PE, +1 more at 15 and 20
                AoE:
                    5m range
                    Target is all ennemies in the area when Elergize is released.
                    Energize:
                        basic tooltip: "Energize targets in AoE with Potential Energy"
                            Low: "+1 stack of PE to targets in AoE when Arc Blast released"
                            Mid: "2 stacks of PE"
                            High: "3 stacks of PE"
 */
public class Energize : Spell
{
    public const int _spellTypeID = 38;
    public const float _baseRange = 15;
    public const float _cooldownMax = 10;
    public const int _skillPointsNeeded = 10;
    public const float _baseHitDmg = 0;
    public const float _baseAoERange = 5;
    public const string _description =
        "Energize targets in AoE with Potential Energy." +
        "\n\t(Released with Arc Blast, Lightning Storm, or Energy Transfer)";

    public Energize()
    {
        range = _baseRange;
        name = "Energize";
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
        spellClasses = new int[]{
            (int)SpellClasses.lightning
        };
    }

    public override bool CanCast(Hero hero) {
        if (hero.spLightning < _skillPointsNeeded) {
            UI.current.Alert("You need at least " + _skillPointsNeeded.ToString() + " points in Lightning to cast Energize");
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

    /// <summary>
    /// A dead target skips the cast entirely, including the cooldowns.
    /// </summary>
    public override void Cast() {
        if (target != null) {
            SendTargetedCastToServer();
            SetSpellEffectStats();
            CastOnClient(true);
            TriggerCooldown();
            TriggerGlobalCooldown();
            Hero.current.GetNextSpellId();
        } else {
            Debug.Log("Energize->Cast: Target already died");
        }
    }

    /// <summary>
    /// The effect spawns at the target's position, so target must not be null.
    /// </summary>
    public override void CastOnClient(bool heros) {
        EnergizeEffect effect = GameObject.Instantiate(
            SpellTypes.current.GetSpellEffect(spellTypeID),
            new Vector2(target.transform.position.x, target.transform.position.y),
            Quaternion.identity
        ).GetComponent<EnergizeEffect>();
        effect.spell = this;
        effect.heros = heros;
        effect.duration = 0;
        effect.target = target;
    }

    /// <summary>
    /// The skillPoints argument is ignored and the hero's Lightning points are read instead. The
    /// result is 1 stack below 15, 2 below 20, and 3 at 20 or more.
    /// </summary>
    public static int PEStacksProvided(int skillPoints) {
        if (Hero.current.spLightning < 15) {
            return 1;
        } else if(Hero.current.spLightning < 20) {
            return 2;
        } else {
            return 3;
        }
    }
}
