/*
 * Activates a long-running self buff that needs 5 Shield points, 5 Healing points and an equipped
 * shield. Cast targets the caster and sends the cast. It then writes the buff's length into the
 * hero's shieldOfLightDuration and shieldOfLightRemaining and zeroes three other remaining-time
 * fields. Finally it spawns the visual effect with the same duration.
 */
using System.Collections.Generic;
using UnityEngine;


public class ShieldOfLight : Spell
{
    public const int _spellTypeID = 214;
    public const float _cooldownMax = 5f;

    public const int _shieldPointsNeeded = 5;
    public const int _healingPointsNeeded = 5;

    /// <summary>
    /// 60 * 15 gives 900 seconds.
    /// </summary>
    public const float _baseSpellDuration = 60f * 15f;

    public const string _description = "May the gods protect us.\n"
        + "	While active, when blocking a spell heal self and allies within 5 meters 50% of"
        + " the blocked damage up to 50% of total HP.";

    private Animator anim;
    private bool animSet;

    public ShieldOfLight ()
    {
        name = "Shield Of Light";
        playerToEnemy = false;
        playerToSelf = true;
        playerToPlayer = false;

        spellTypeID = _spellTypeID;
        cooldownID = _spellTypeID;
        cooldownMax = _cooldownMax;

        isMagic = false;
        isPhysical = true;
        isWeaponSkill = false;

        damages = false;
        heals = false;
        dotPhysical = true;
        description = _description;
        spellDuration = _baseSpellDuration;

        spellClasses = new int[]{ 1, 9 };
    }

    public override bool CanCast (Hero hero)
    {
        if (hero.spShield < _shieldPointsNeeded || hero.spHealing < _healingPointsNeeded) {
            UI.current.Alert ("You need at least " + _shieldPointsNeeded.ToString () + " points in Shields"
                + " and Healing to cast " + name);
            return false;
        }

        List<int> shields = new List<int> ();
        shields.Add ((int)Item.SubType.shield);

        if (SpellWeaponEquippedAny (shields) == false) {
            UI.current.Alert ("Equipped shield required to cast " + name);
            return false;
        }

        if (CommonChecks () != true) {
            return false;
        }

        return true;
    }

    public override void Cast ()
    {
        TriggerCooldown ();
        TriggerGlobalCooldown ();
        // The buff is self-targeted, so target is set to source before the targeted server call
        // reads it.
        target = source;
        SendTargetedCastToServer ();
        SetSpellEffectStats ();
        Hero.current.shieldOfLightDuration = spellDuration;
        Hero.current.shieldOfLightRemaining = spellDuration;
        // Zeroes revengeRemaining, darkPurposeRemaining and lifeAfterDeathRemaining, so those
        // counters are cleared whenever this buff starts.
        Hero.current.revengeRemaining = 0f;
        Hero.current.darkPurposeRemaining = 0f;
        Hero.current.lifeAfterDeathRemaining = 0f;
        CastOnClient (true);
    }

    public override void CastOnClient (bool heros)
    {
        GameObject temp = (GameObject)GameObject.Instantiate (SpellTypes.current.GetSpellEffect (spellTypeID), 
                              new Vector2 (source.transform.position.x, source.transform.position.y), Quaternion.identity);
        ShieldOfLightEffect script = temp.GetComponent<ShieldOfLightEffect> ();

        script.spell = this;
        script.heros = heros;
        // The effect gets the same duration that was written to the hero, so the visual and the
        // hero's counters start from one value.
        script.duration = spellDuration;
        script.source = source;
    }
}
