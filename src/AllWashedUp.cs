/*
 * Runs a support spell that resolves to a friendly target. CanCast falls back to the current hero
 * when nothing or an enemy is selected, then requires Water and Charisma points, the shared checks
 * and range. Cast starts the spell's own and global cooldowns, reports the targeted cast to the
 * server and sets effect stats. It then spawns the visual through CastOnClient, which passes this
 * spell, its source and its target to the spawned AllWashedUpEffect.
 */
using UnityEngine;

public class AllWashedUp : Spell {
    public const int _spellTypeID = 241;
    public const float _cooldownMax = 10f;
    public const int _waterPointsNeeded = 5;
    public const int _charismaPointsNeeded = 5;
    public const float _baseRange = 15f;
    public const string _description = "You're all washed up! Reduces target's impact on all enemies with 50 meters by 50%.";

    public AllWashedUp() {
        name = "All Washed Up";
        playerToPlayer = true;
        playerToSelf = true;
        spellTypeID = _spellTypeID;
        cooldownID = _spellTypeID;
        cooldownMax = _cooldownMax;
        isMagic = true;
        isPhysical = false;
        isWeaponSkill = false;
        damages = false;
        heals = false;
        description = _description;
        range = _baseRange;
        spellClasses = new int[] { 6, 11 };
    }

    public override bool CanCast(Hero hero) {
        if (target == null) {
            Debug.Log("AllWashedUp.CanCast: No target selected, target is now the hero");
            target = Hero.current.gameObject;
        } else {
            // An enemy target is swapped for the caster rather than refused, so CanCast goes on to
            // test range against the hero.
            if (target.GetComponent<Inhabitant>().isEnemy) {
                target = Hero.current.gameObject;
            }
        }

        // Both skills must reach five, so 5 Water with 4 Charisma still shows the alert and blocks
        // the cast.
        if (hero.spWater < _waterPointsNeeded || hero.spCharisma < _charismaPointsNeeded) {
            UI.current.Alert("You need at least 5 points in Water and Charisma to cast " + name);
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

        // The cast uses the base targeted settings:
        SetSpellEffectStats();

        // Also starts the effect on the client:
        CastOnClient(true);
    }

    public override void CastOnClient(bool heros) {
        // The prefab is placed at the target's x and y, so the effect appears on the target rather
        // than on the caster.
        GameObject spellEffect = GameObject.Instantiate(SpellTypes.current.GetSpellEffect(spellTypeID), new Vector2(target.transform.position.x, target.transform.position.y), Quaternion.identity);
        AllWashedUpEffect spellEffectScript = spellEffect.GetComponent<AllWashedUpEffect>();
        spellEffectScript.spell = this;
        spellEffectScript.heros = heros;

        spellEffectScript.source = source;
        spellEffectScript.target = target;
    }
}
