/*
 * Melee sword skill that also drenches. CanCast checks Sword and Water points, at least one
 * equipped sword or broadsword, and the shared checks. Cast starts cooldowns and picks a melee
 * target if none is set. It then sends either a targeted cast or only an animation, depending on
 * range. Damage comes from the equipped swords weighted 0.8 and 0.4, scaled by Sword points and
 * floored, and drench length steps up with Water points. The static SpellInfo methods apply the
 * same formulas to a given point count for display.
 */
using System.Collections.Generic;
using UnityEngine;

public class DrowningBlade : Spell {
    public const int _spellTypeID = 205;
    public const float _baseRange = 2;
    public const float _cooldownMax = .5f;
    public const int _swordPointsNeeded = 5;
    public const int _waterPointsNeeded = 5;
    public const float _primaryWeight = .8f;
    public const float _secondaryWeight = .4f;
    public const string _description = 
        "A sword from the sea." +
        "\n\tDeals 80% weapon damage of 1st sword equipped, 40% of 2nd if equpped. Drenches target for 2, 3, or 4s based on water points." +
        "\n\tCooldown is the average of all equipped swords.";

    public DrowningBlade() {
        range = _baseRange;
        name = "Drowning Blade";
        playerToEnemy = true;
        spellTypeID = _spellTypeID;
        // This shares its cooldown ID with DualThreat, so casting one blocks the
        // other.
        cooldownID = DualThreat._spellTypeID;
        cooldownMax = _cooldownMax;
        meleeSelects = true;
        isMagic = false;
        isPhysical = true;
        isWeaponSkill = true;
        damages = true;
        heals = false;
        description = _description;

        spellClasses = new int[]{
            (int)SpellClasses.sword,
            (int)SpellClasses.water
        };
        spellWeapons = new List<int>() { (int)Item.SubType.sword, (int)Item.SubType.broadsword };
    }

    public override bool CanCast(Hero hero) {
        // Both skills must reach 5, since either one below 5 fails the check.
        if(hero.spSword < _swordPointsNeeded || hero.spWater < _waterPointsNeeded) {
            UI.current.Alert("You need at least " + _swordPointsNeeded.ToString() + " points in Swords and Water to cast " + name);
            return false;
        }

        if (!SpellWeaponEquippedAny(spellWeapons)) {
            UI.current.Alert("Equipped sword, or broadsword required to cast " + name);
            return false;
        }

        if (!CommonChecks()) {
            return false;
        }

        return true;
    }

    public override void Cast() {
        // Cooldowns start before any target check, so a swing that hits nothing still spends them.
        TriggerCooldown();
        TriggerGlobalCooldown();
        if (target == null) {
            MeleeSelect();
        }
        // When MeleeSelect finds nothing or the target is out of range, only the animation is
        // sent, but the local effect below is still spawned.
        if (target != null) {
            if (InRange(target, true)) {
                SendTargetedCastToServer();
            } else {
                SendAnimationOnlyToServer();
            }
        } else {
            SendAnimationOnlyToServer();
        }
        SetSpellEffectStats();
        CastOnClient(true);
    }

    public override void CastOnClient(bool heros) {
        DrowningBladeEffect effect = GameObject.Instantiate(
            SpellTypes.current.GetSpellEffect(spellTypeID),
            new Vector2(source.transform.position.x, source.transform.position.y),
            Quaternion.identity
        ).GetComponent<DrowningBladeEffect>();
        effect.spell = this;
        effect.heros = heros;
        effect.source = source;
        effect.target = target;
    }

    /// <summary>
    /// This adds onto the existing damage field, so repeated calls accumulate. The lead sword
    /// adds 80% (_primaryWeight) of its damage, as the preview does.
    /// </summary>
    public override float CalculateDamage() {
        bool has1hSword = false;
        Item pw = Hero.current.primaryWeapon;
        Item sw = Hero.current.secondaryWeapon;
        
        // A primary that is not a sword or broadsword adds nothing and leaves has1hSword false,
        // which moves the secondary up to the 80% weight.
        if(pw != null) {
            if(pw.IsSword() || pw.IsBroadSword()) {
                damage += pw.damage * _primaryWeight;
                has1hSword = true;
            }
        } 
        if(sw != null) {
            if(sw.IsSword() || sw.IsBroadSword()) {
                // The secondary gets 40% only when the primary is also a sword. Otherwise it
                // counts as the lead weapon at 80%.
                if(has1hSword) {
                    damage += (sw.damage * _secondaryWeight);
                } else {
                    damage += sw.damage * _primaryWeight;
                }
            }
        }

        // For example, a 100-damage primary plus a 50-damage secondary gives 100 before the Sword
        // scaling and floor.
        damage = damage * (1 + (Hero.current.spSword * _dmgHealPerSP));
        // The floor comes after the scaling, so fractions from both the weights and the scaling
        // are dropped in one step.
        damage = Mathf.Floor(damage);
        return damage;
    }

    public override float CalculateDoTDuration() {
        // Thresholds on Water points: 15 or more gives 4, 10 to 14 gives 3, and anything lower
        // gives 2.
        if (Hero.current.spWater >= 15) {
            return 4;
        } else if (Hero.current.spWater >= 10) {
            return 3;
        } else {
            return 2;
        }
    }

    public static float SpellInfoDamage(int skillPoints) {
        bool has1hSword = false;
        // Starts from 0 rather than the damage field, so the preview does not accumulate between
        // calls.
        float spell_damage = 0;
        if(Hero.current.primaryWeapon != null) {
            Item pw = Hero.current.primaryWeapon;
            if(pw.IsSword() || pw.IsBroadSword()) {
                has1hSword = true;
                spell_damage += pw.damage * _primaryWeight;
            }
        }
        if(Hero.current.secondaryWeapon != null) {
            Item sw = Hero.current.secondaryWeapon;
            if(sw.IsSword() || sw.IsBroadSword()) {
                if(has1hSword) {
                    spell_damage += sw.damage * _secondaryWeight;
                } else {
                    spell_damage += sw.damage * _primaryWeight;
                }
            }
        }
        
        // Scales by the skillPoints argument instead of the hero's current Sword points, so the
        // preview can show other point totals.
        spell_damage = spell_damage * (1 + (skillPoints * _dmgHealPerSP));
         
        return Mathf.Floor(spell_damage);
    }

    public static float SpellInfoDoTDuration(int skillPoints) {
        // Same steps as CalculateDoTDuration but keyed on the given points, so 12 points gives 3.
        if (skillPoints >= 15) {
            return 4;
        } else if (skillPoints >= 10) {
            return 3;
        } else {
            return 2;
        }
    }
}
