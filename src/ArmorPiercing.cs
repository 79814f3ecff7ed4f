/*
 * Defines Armor Piercing, a Marksmanship buff that the hero casts on itself. CanCast checks
 * Marksmanship points and then the shared base checks. Cast starts both cooldowns, aims the spell
 * at its own caster, reports the cast to the server and writes the buff timers onto Hero.current.
 * Last it calls CastOnClient, which spawns the effect prefab at the caster and hands it the spell,
 * caster and duration.
 */
using UnityEngine;

public class ArmorPiercing : Spell
{
    public const int _spellTypeID = 18;
    public const float _cooldownMax = 5.0f;
    public const int _skillPointsNeeded = 10;
    public const float _baseSpellDuration = 30f;

    public const string _description = "Coat your rounds or arrows in armor piercing material. \n    Marksmanship spells stack Armor Reduction on target when active.";

    private Animator anim;
    private bool animSet = false;

    public ArmorPiercing() : base()
    {
        this.name = "Armor Piercing";
        this.playerToEnemy = false;
        this.playerToSelf = true;
        this.playerToPlayer = false;
        this.spellTypeID = _spellTypeID;
        this.cooldownID = _spellTypeID;
        this.cooldownMax = ArmorPiercing._cooldownMax;
        this.meleeSelects = true;
        this.isMagic = true;
        this.isPhysical = false;
        this.isWeaponSkill = false;

        this.damages = true;
        this.heals = true;

        this.description = _description;
        this.skillPointsNeeded = _skillPointsNeeded;
        this.spellDuration = _baseSpellDuration;

        this.spellClasses = new int[] { (int)SpellClasses.marksmanship };
    }

    public override bool CanCast(Hero hero)
    {
        // The skill-point test runs before CommonChecks, so a hero who is short on points sees
        // this specific alert. Either failure returns false.
        if (hero.spMarksmanship < ArmorPiercing._skillPointsNeeded)
        {
            UI.current.Alert("You need at least " + ArmorPiercing._skillPointsNeeded + " points in Bows & Guns to cast Armor Piercing");
            return false;
        }

        if (!base.CommonChecks()) { return false; }

        return true;
    }

    public override void Cast()
    {
        this.TriggerCooldown();
        this.TriggerGlobalCooldown();

        // Pointing target at source makes the server message describe a cast on the caster itself.
        this.target = this.source;
        this.SendTargetedCastToServer();
        this.SetSpellEffectStats();

        // Both timers start from the same value, 30 s from the constructor, so the buff begins
        // with its full time left.
        Hero.current.armorPiercingDuration = this.spellDuration;
        Hero.current.armorPiercingRemaining = this.spellDuration;

        this.CastOnClient(true);
    }

    public override void CastOnClient(bool heros)
    {
        // The prefab is chosen by spellTypeID and placed at the caster's x and y; the Vector2
        // drops the z coordinate.
        GameObject obj = (GameObject)MonoBehaviour.Instantiate(SpellTypes.current.GetSpellEffect(this.spellTypeID), (Vector2)new Vector2(this.source.transform.position.x, this.source.transform.position.y), Quaternion.identity);
        ArmorPiercingEffect effect = obj.GetComponent<ArmorPiercingEffect>();
        effect.spell = this;
        effect.heros = heros;
        effect.duration = this.spellDuration;
        effect.source = this.source;
    }
}

// End class
