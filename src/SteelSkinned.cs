/*
 * Defines Steel Skinned, a self buff that needs 20 Shield points and always targets the caster.
 * Cast triggers the cooldowns, reports to the server, sets the stats, writes the 60-second
 * spellDuration into Hero.current.steelSkinnedDuration and steelSkinnedRemaining, and spawns the
 * visual at the source.
 */
using UnityEngine;

public class SteelSkinned : Spell
{
    public const int _spellTypeID = 10;
    public const float _cooldownMax = 10f;

    public const int _skillPointsNeeded = 20;

    public const float _baseSpellDuration = 60f;
    public const string _description = "Battle has made your skin as tough as steel.\n\tWhen active, damage not prevented by armor is reduced by 20%";
    Animator anim;
    bool animSet;

    public SteelSkinned() {
        name = "Steel Skinned";
        playerToEnemy = false;
        playerToSelf = true;
        playerToPlayer = false;

        spellTypeID = _spellTypeID;
        cooldownID = _spellTypeID;
        cooldownMax = _cooldownMax;
        meleeSelects = true;

        isMagic = true;
        isPhysical = false;
        isWeaponSkill = false;
        damages = true;
        heals = true;
        description = _description;
        skillPointsNeeded = _skillPointsNeeded;
        spellDuration = _baseSpellDuration;

        spellClasses = new int[] { 1 };
    }

    public override bool CanCast(Hero hero) {
        // No range or target check follows, since Cast always targets the source.
        if (hero.spShield < _skillPointsNeeded) {
            UI.current.Alert("You need at least " + _skillPointsNeeded +  " points in Shield to cast " + name);
            return false;
        }
        if (!CommonChecks())
            return false;

        return true;
    }
    public override void Cast() {
        TriggerCooldown();
        TriggerGlobalCooldown();
        target = source; // only affects the caster
        SendTargetedCastToServer();
        SetSpellEffectStats();
        // Read after SetSpellEffectStats; CalculateSpellDuration returns the field unchanged, so
        // skill points do not lengthen the buff.
        Hero.current.steelSkinnedDuration = spellDuration;
        Hero.current.steelSkinnedRemaining = spellDuration;

        CastOnClient(true);
    }

    public override void CastOnClient(bool heros) {
        // Unlike the Spring of Life and Stand Together effects, no duration is assigned to this
        // effect.
        GameObject spellEffectGameObject = GameObject.Instantiate(SpellTypes.current.GetSpellEffect(spellTypeID), new Vector2(source.transform.position.x, source.transform.position.y), Quaternion.identity);
        // put together a spell effect component
        SteelSkinnedEffect se = spellEffectGameObject.GetComponent<SteelSkinnedEffect>();
        se.spell = this;
        se.heros = heros;
        se.source = source;
    }
    public override float CalculateSpellDuration() {
        return spellDuration;
    }
}
