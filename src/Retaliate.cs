/*
 * Defines a spell entry named Retaliate that can never be cast, because CanCast always returns
 * false and both cast methods do nothing.
 */
using UnityEngine;

public class Retaliate : Spell {
    public const int _spellTypeID = 500;

    public const string _description = "Retaliate";

    public Retaliate() {
        name = _description;
        spellClasses = new int[] {};
    }

    public override bool CanCast(Hero hero) {
        return false;
    }

    public override void Cast() {

    }

    public override void CastOnClient(bool heros) {

    }
}
