/*
 * Single-target water spell that deals no damage. CanCast checks Water points, the shared checks
 * and range to the selected object. Cast runs only if the target still exists: it notifies the
 * server, sets effect stats, spawns a DrenchEffect on the target and then starts the cooldowns.
 */
using UnityEngine;

public class Drench : Spell
{
    public const int _spellTypeID = 32;
    public const float _baseRange = 10;
    public const float _cooldownMax = 15;
    public const int _skillPointsNeeded = 5;
    public const float _baseHitDmg = 0;
    public const float _baseSpellDuration = 10;
    public const string _description = "Drench a target in water, slowing them and increasing their cooldown times.";

    public Drench()
    {
        name = "Drench";
        range = _baseRange;
        playerToEnemy = true;
        spellTypeID = _spellTypeID;
        cooldownID = _spellTypeID;
        cooldownMax = _cooldownMax;
        isMagic = true;
        isPhysical = false;
        dotMagic = true;
        damages = false;
        heals = false;
        description = _description;
        skillPointsNeeded = _skillPointsNeeded;
        spellDuration = _baseSpellDuration;
        damage = _baseHitDmg;
        spellClasses = new int[]{
           (int)SpellClasses.water
        };
    }

    public override bool CanCast(Hero hero) {
        if (hero.spWater < _skillPointsNeeded) {
            UI.current.Alert("You need at least " + _skillPointsNeeded.ToString() + " points in Water to cast Drench");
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

    public override void Cast () {
        // Skipping a null target matters here because CastOnClient reads the target's position to
        // place the effect.
        if (target != null) {
            SendTargetedCastToServer();
            SetSpellEffectStats();
            CastOnClient(true);
            TriggerCooldown();
            TriggerGlobalCooldown();
            Hero.current.GetNextSpellId();
        } else {
            Debug.Log("Drench.Cast(): Target already died");
        }
    }

    public override void CastOnClient (bool heros) {
        // The effect is placed at the target's position, unlike the self-centred spells that spawn
        // at the source.
        DrenchEffect effect = GameObject.Instantiate(
            SpellTypes.current.GetSpellEffect(spellTypeID),
            new Vector2(target.transform.position.x, target.transform.position.y),
            Quaternion.identity
        ).GetComponent<DrenchEffect>();
        effect.spell = this;
        effect.heros = heros;
        effect.target = target;
        // The effect's duration comes from spellDuration, which the constructor sets to 10.
        effect.duration = spellDuration;
        effect.source = source;

    }

    public override float CalculateDamage() {
        // Damage is fixed at 0 regardless of skill points, matching the 0 base, and the static
        // preview below returns the same.
        return 0;
    }

    public static float SpellInfoDamage(int skillPoints) {
        return 0;
    }
}
