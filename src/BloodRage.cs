/*
 * Defines Blood Rage, a sword charge at an enemy. CanCast checks Sword points, an equipped sword
 * or broadsword, the base checks and range to the selected object, in that order, and stops at the
 * first failure. Cast acts only while a target still exists. It flags the hero as spell-moving,
 * notifies the server, sets effect stats and spawns the travelling effect, and only then starts
 * the cooldowns. CalculateDamage builds the damage from the equipped swords.
 */
using UnityEngine;
using System.Collections.Generic;

public class BloodRage : Spell {

    public const int _spellTypeID = 5;
    public const float _baseRange = 10.0f;
    public const float _baseAoERange = 2.0f;
    public const float _spellSpeed = 20.0f;
    public const float _cooldownMax = 30.0f;
    public const int _skillPointsNeeded = 20;
    public const float _secondaryWeight = 0.5f;

    public const float _baseDuration = 0.0f;
    public const float _speed = 20.0f;
    public const float _healPercent = 0.2f;

    public const string _description =
        "Your fury boils over as you charge your enemy!\n    Restores 20% of HP, removes negative effects, and deals damage to target and surrounding enemies within 2m.\n\tDeals 100% weapon damage of 1st sword equipped, 50% of 2nd if equpped.";

    private Animator anim;
    private bool animSet = false;

    public BloodRage()
        : base()
    {
        this.range = BloodRage._baseRange;
        this.name = "Blood Rage";
        this.playerToEnemy = true;
        this.spellTypeID = _spellTypeID;
        this.cooldownID = _spellTypeID;
        this.cooldownMax = _cooldownMax;

        this.isMagic = false;
        this.isPhysical = true;
        this.isWeaponSkill = false;

        this.damages = true;
        this.heals = true;

        this.description = _description;
        this.skillPointsNeeded = _skillPointsNeeded;

        this.doTDuration = _baseDuration;
        this.speed = _speed;
        this.effectOnHit = true;
        this.spellClasses = new int[] { (int)SpellClasses.sword };
        // These weapon subtypes are the ones that satisfy SpellWeaponEquippedAny in CanCast.
        this.spellWeapons = new List<int> { (int)Item.SubType.sword, (int)Item.SubType.broadsword };
    }

    public override bool CanCast(Hero hero)
    {
        if (hero.spSword < _skillPointsNeeded)
        {
            UI.current.Alert("You need at least " + _skillPointsNeeded + " points in Swords to cast Blood Range");
            return false;
        }

        if (!SpellWeaponEquippedAny(spellWeapons))
        {
            UI.current.Alert("Equipped sword or braodsword required to cast " + name);
            return false;
        }

        if (!CommonChecks()) { return false; }
        if (!InRange(Hero.current.selectedGameObject, true)) { return false; }


        return true;
    }

    public override void Cast()
    {

        // The target can be null by the time Cast runs. In that branch nothing is sent to the
        // server and no cooldown is used up.
        if (this.target != null)
        {

            Hero.current.spellMoving = true;

            this.SendTargetedCastToServer();
            this.SetSpellEffectStats();
            this.CastOnClient(true);

            // The cooldowns start after the client effect is spawned, and only on the branch where
            // a target exists.
            this.TriggerCooldown();
            this.TriggerGlobalCooldown();
        }
        else
        {
            Debug.Log("BloodRage->Cast: Target already died");
        }

    }

    public override void CastOnClient(bool heros)
    {
        GameObject obj = (GameObject)MonoBehaviour.Instantiate(SpellTypes.current.GetSpellEffect(this.spellTypeID),
            (Vector2)new Vector2(this.source.transform.position.x, this.source.transform.position.y), Quaternion.identity);
        BloodRageEffect effect = obj.GetComponent<BloodRageEffect>();
        effect.spell = this;
        effect.heros = heros;
        // The effect receives the constructor's speed of 20 and effectOnHit, along with source and
        // target.
        effect.speed = this.speed;
        effect.effectOnHit = this.effectOnHit;
        effect.source = this.source;
        effect.target = this.target;
    }

    /// <summary>
    /// Adds weapon damage onto the current damage field instead of starting from zero. The first
    /// sword-type weapon counts in full and a second one at half. Swords of 10 (primary) and 8
    /// (secondary) add 10 + 4 = 14; if only the secondary is a sword, it adds its full 8. The total
    /// is then floored.
    /// </summary>
    public override float CalculateDamage()
    {
        bool isSword = false;
        Item weapon1 = Hero.current.primaryWeapon;
        Item weapon2 = Hero.current.secondaryWeapon;
        if (weapon1 != null)
        {
            if (weapon1.IsSword() || weapon1.IsBroadSword())
            {
                this.damage += weapon1.damage;
                isSword = true;
            }
        }
        if (weapon2 != null)
        {
            if (weapon2.IsSword() || weapon2.IsBroadSword())
            {
                if (isSword) { this.damage += weapon2.damage * _secondaryWeight; }
                else { this.damage += weapon2.damage; }
            }
        }
        this.damage = Mathf.Floor(this.damage);

        return this.damage;
    }
}
