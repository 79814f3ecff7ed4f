/*
 * Defines a spell whose description marks it as NPC only. CanCast always refuses, so heroes can't
 * pass the cast check. Cast skips the server call and the cooldowns and just spawns the Siren Call
 * effect at the source, giving it the source and the target.
 */
using UnityEngine;


public class SirenCall : Spell
{
    public const int _spellTypeID = 10005;
    public const float _baseRange = 5f;
    public const float _cooldownMax = 3f;
    public const float _baseDuration = 0f;
    public const string _description = "NPC Only Siren Call.";

    private Animator anim;
    private bool animSet;

    public SirenCall ()
    {
        range = _baseRange;
        name = "SirenCall";

        playerToEnemy = true;

        spellTypeID = _spellTypeID;
        cooldownID = _spellTypeID;
        cooldownMax = _cooldownMax;

        meleeSelects = true;

        isMagic = false;
        isPhysical = true;
        isWeaponSkill = false;

        damages = true;
        heals = false;

        spellClasses = new int[]{ 6 };
    }

    public override bool CanCast (Hero hero)
    {
        // Returning false unconditionally blocks casting whatever the hero's points or gear.
        return false;
    }

    public override void Cast ()
    {
        // No cooldown or server message is triggered here, unlike the other spells' Cast methods.
        SetSpellEffectStats ();
        CastOnClient (true);
    }

    public override void CastOnClient (bool heros)
    {
        GameObject temp = (GameObject)GameObject.Instantiate (SpellTypes.current.GetSpellEffect (spellTypeID),
                              new Vector2 (source.transform.position.x, source.transform.position.y), Quaternion.identity);
        SirenCallEffect script = temp.GetComponent<SirenCallEffect> ();

        script.spell = this;
        script.heros = heros;
        script.source = source;
        script.target = target;
    }
}
