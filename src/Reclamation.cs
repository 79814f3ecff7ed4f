/*
 * Defines a Dark Magic spell that spawns its effect against a chosen target within 8 m. CanCast
 * needs 15 Dark Magic points, the shared checks and the selected object in range. Cast proceeds
 * only with a non-null target: it sends the targeted cast, sets the stats and spawns the local
 * effect, and only then spends the cooldowns.
 */
using UnityEngine;

public class Reclamation : Spell {
    public const int _spellTypeID = 54;
    public const float _baseRange = 8;
    public const float _cooldownMax = 10f;
    public const int _skillPointsNeeded = 15;

    public const string _description = "The reclamation is at hand.\n\tSummons a Grim Reaper at the target. Reaper has high dodge and casts scythe to damage and increase dread in the target.";

    public Reclamation() {
        range = _baseRange;
        name = "Reclamation";
        playerToEnemy = true;
        spellTypeID = _spellTypeID;
        cooldownID = _spellTypeID;
        cooldownMax = _cooldownMax;
        isMagic = true;
        isPhysical = false;
        isWeaponSkill = false;
        damages = true;
        heals = false;
        description = _description;
        skillPointsNeeded = _skillPointsNeeded;
        spellClasses = new int[] { (int)SpellClasses.darkMagic };
    }

    public override bool CanCast(Hero hero) {
        if (hero.spDarkMagic < _skillPointsNeeded) { UI.current.Alert("You need at least" + _skillPointsNeeded.ToString() + " points in Dark Magic to cast Reclamation"); return false; }
        if (!CommonChecks()) { return false; }        
        if (!InRange(Hero.current.selectedGameObject, true)) { return false; }
        return true;
    }

    public override void Cast() {
        // Cooldowns are spent only after the cast goes out, so a target that is gone by the time
        // Cast runs costs nothing.
        if (target != null) {
            SendTargetedCastToServer();
            SetSpellEffectStats();
            CastOnClient(true);
            TriggerCooldown();
            TriggerGlobalCooldown();            
        } else { Debug.Log("Reclamation->Cast: Target already died"); }
    }

    public override void CastOnClient(bool heros) {
        ReclamationEffect spellEffect = GameObject.Instantiate(SpellTypes.current.GetSpellEffect(spellTypeID), new Vector2(source.transform.position.x, source.transform.position.y), Quaternion.identity).GetComponent<ReclamationEffect>();
        spellEffect.spell = this;
        spellEffect.heros = heros;
        spellEffect.source = source;
        // The effect is given both the caster and the target.
        spellEffect.target = target;
    }
}
