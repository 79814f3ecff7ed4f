/*
 * Passive mastery requiring 15 Sword points that is never cast: CanCast always returns false, and
 * Cast and CastOnClient do nothing, so it sets no cooldown or range.
 */
using UnityEngine;

public class DualWieldBroadswords : Spell {
    /*
        Mastery
        DualWieldBroadsword
        Spell Type ID: 4
    */
    public const int _spellTypeID = 4;
    public const int _skillPointsNeeded = 15;
    public const string _description = "Your strength and swordsmanship allow you to wield primary and secondary broadswords. You badass!" +
        "\n\tDoes not need to be added to spellbar.";

    public DualWieldBroadswords() {
        name = "Dual Wield Broadswords";
        spellTypeID = _spellTypeID;
        isPhysical = true;
        description = _description;
        skillPointsNeeded = _skillPointsNeeded;
        spellClasses = new int[1] {
            (int)SpellClasses.sword,
        };
    }

    public override bool CanCast(Hero hero) {
        // Returning false means the empty Cast below is never reached through a CanCast check.
        return false;
    }

    public override void Cast() {
    }

    public override void CastOnClient(bool heros) {
    }
}
