/*
 * Defines the shared base for every spell: stat fields that subclasses fill in, virtual Calculate
 * hooks that default to the stored fields or zero, and the checks run before a cast. A caster
 * typically calls CommonChecks, which runs TargetOK, GlobalCooldownReady and SpellCooldownReady in
 * turn, then sends one of the SpellCastCommand variants and triggers cooldowns. Every check and
 * weapon helper reads the hero through Hero.current, and alerts go through UI.current. Get is the
 * factory that turns a numeric spell type ID into a new subclass instance, and SkillName maps
 * class indexes to display names.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Data;
using System;

/// <summary>
/// Subclasses set the public stat fields and override the virtual hooks; the base class supplies
/// defaults, range and target checks, cooldown math, nearest-enemy selection and the network sends.
/// </summary>
public abstract class Spell
{
    protected Spell() { }
    protected bool persistent = false;
    public bool casting = false;
    /// <summary>
    /// Members take implicit ordinals from 0 (sword) to 11 (charisma), plus 9999 for devel;
    /// SkillName switches on the same integers, so reordering these members would make the
    /// displayed names disagree with spellClasses.
    /// </summary>
    public enum SpellClasses
    {
        sword,
        shield,
        closeCombat,
        marksmanship,
        alchemy,
        fire,
        water,
        lightning,
        darkMagic,
        healing,
        stealth,
        charisma,
        devel = 9999,
    };
    public string name;
    public string description = "";
    public int spellTypeID;
    public long spellID;
    /// <summary>
    /// Base cooldown returned by GetBaseCooldown; GetMaxCooldown skips it entirely for weapon
    /// skills.
    /// </summary>
    public float cooldownMax;
    public float speed = 1f;
    public bool meleeSelects;
    public bool damages;
    public bool heals;
    public float dot;
    public float damage;
    public float spellDuration;
    public float doTDuration;
    public float range;
    public float aoeRange;
    public float heal;
    public float hot;
    public float hoTDuration;
    public int skillPointsNeeded;
    public float castToX;
    public float castToY;

    /// <summary>
    /// Holds integers matching SpellClasses; SpellSkills renders names only when this array has one
    /// or two entries.
    /// </summary>
    public int[] spellClasses;

    /// <summary>
    /// Key passed to Hero.current.GetSpellCooldown, so spells sharing a cooldownID are blocked by
    /// the same remaining time.
    /// </summary>
    public int cooldownID = 0;
    /// <summary>
    /// When true, GlobalCooldownReady passes whatever the hero's global cooldown is.
    /// </summary>
    public bool ignoresGlobalCooldown;
    public bool canCastWhileDead;
    /// <summary>
    /// Checked in both target branches of TargetOK, except the self-cast shortcut, which returns
    /// before the dead-target check.
    /// </summary>
    public bool canCastOnDead;
    public bool isMagic = false;
    public bool isPhysical = false;
    /// <summary>
    /// When true, GetMaxCooldown uses the averaged weapon cooldown instead of cooldownMax and
    /// applies no cooldown reduction.
    /// </summary>
    public bool isWeaponSkill = false;
    public bool dotMagic = false;
    public bool dotPhysical = false;
    /// <summary>
    /// Item subtype IDs that count toward GetCooldownFromWeapons; it is dereferenced directly
    /// there, so a weapon skill needs it assigned before its cooldown is computed.
    /// </summary>
    protected List<int> spellWeapons;
    protected float weaponCooldownMultiplier = 1f; //defaults to 1 - more specific spells can just set the multiplier where needed

    /// <summary>
    /// Target flags read by TargetOK; when none of them, meleeSelects or aoeWithoutTarget is set,
    /// TargetOK accepts any target, including none.
    /// </summary>
    public bool playerToSelf;
    public bool playerToPlayer;
    public bool playerToEnemy;

    public bool effectOnHit;

    /// <summary>
    /// Target type codes carried in SpellCastCommand; the send methods below use
    /// _animationOnlyTarget and _aoeTarget.
    /// </summary>
    public const string _player = "p";
    public const string _npc = "n";
    public const string _animationOnlyTarget = "a";
    public const string _aoeTarget = "aoe";

    /// <summary>
    /// Lets TargetOK succeed with no target at all, for area spells sent through the AoE send
    /// methods.
    /// </summary>
    public bool aoeWithoutTarget;

    public GameObject source;
    /// <summary>
    /// Read by TargetOK and SendTargetedCastToServer, and overwritten by MeleeSelect and
    /// MeleeSelect360 when they find an enemy.
    /// </summary>
    public GameObject target;
    public Vector3 castAtCoords;

    public const int _firstSpell = 1;
    public const int _secondSpell = 5;
    public const int _thirdSpell = 10;
    public const int _fourthSpell = 15;
    public const int _fifthSpell = 20;

    public const float _dmgHealPerSP = .01f;

    public const float _rcPerCharisma = 0.025f;

    /// <summary>
    /// Default lets any hero cast; subclasses override it to add their own requirements.
    /// </summary>
    public virtual bool CanCast(Hero hero)
    {
        return true;
    }

    public virtual void Cast()
    {
        return;
    }

    /// <summary>
    /// Averages the cooldowns of the equipped weapons whose subtype is in spellWeapons, then scales
    /// by weaponCooldownMultiplier. Example: primary cooldown 2.0 and secondary 3.0 both matching
    /// give (5 / 2) * 1 = 2.5; with only the primary matching the result is 2.0.
    /// </summary>
    protected virtual float GetCooldownFromWeapons()
    {
        float index = 0;
        float cooldown = 0;
        if (Hero.current.primaryWeapon != null && spellWeapons.Contains(Hero.current.primaryWeapon.itemSubtypeID))
        {
            cooldown += Hero.current.primaryWeapon.cooldown;
            index++;
            
        }
        if (Hero.current.secondaryWeapon != null && spellWeapons.Contains(Hero.current.secondaryWeapon.itemSubtypeID))
        {
            cooldown += Hero.current.secondaryWeapon.cooldown;
            index++;
            
        }
        return (cooldown/index) * weaponCooldownMultiplier;
    }

    /// <summary>
    /// Damage and heal hooks return zero unless a subclass overrides them.
    /// </summary>
    public virtual float CalculateDamage()
    {
        return 0f;
    }
    public virtual float CalculateDoT()
    {
        return 0f;
    }
    public virtual float CalculateHeal()
    {
        return 0f;
    }
    public virtual float CalculateHoT()
    {
        return 0f;
    }
    
    /// <summary>
    /// Duration and range hooks default to the stored field values, so the Set methods leave a
    /// field unchanged when its hook is not overridden.
    /// </summary>
    public virtual float CalculateDoTDuration()
    {
        return doTDuration;
    }
    
    public virtual float CalculateHoTDuration()
    {
        return hoTDuration;
    }

    public virtual float CalculateSpellDuration()
    {
        return spellDuration;
    }

    /// <summary>
    /// Writes the possibly overridden CalculateSpellDuration result back into spellDuration so
    /// later reads see the adjusted value.
    /// </summary>
    public void SetSpellDuration()
    {
        spellDuration = CalculateSpellDuration();
    }

    public virtual float CalculateAoERange()
    {
        return aoeRange;
    }

    public void SetAoERange()
    {
        aoeRange = CalculateAoERange();
    }

    /// <summary>
    /// Refreshes both derived effect stats; call it before reading spellDuration or aoeRange when a
    /// subclass computes them.
    /// </summary>
    public void SetSpellEffectStats()
    {
        SetSpellDuration();
        SetAoERange();
    }

    /// <summary>
    /// Used by InRange, so overriding it changes every range check, including the melee
    /// auto-selection.
    /// </summary>
    public virtual float CalculateRange()
    {
        return range;
    }

    /// <summary>
    /// Runs checks in a fixed order and stops at the first failure, so only one alert appears:
    /// dead, stunned, target, global cooldown, then spell cooldown. Being dead is ignored when
    /// canCastWhileDead is set. Range is not checked here; InRange is a separate call.
    /// </summary>
    public bool CommonChecks()
    {
        if (canCastWhileDead == false && Hero.current.alive == false)
        {
            UI.current.Alert("You can't cast that, you're dead");
            return false;
        }

        if (Hero.current.stuns > 0)
        {
            UI.current.Alert("You can't cast while stunned");
            return false;
        }

        if (TargetOK() == false)
        {
            return false;
        }

        if (GlobalCooldownReady() == false)
        {
            return false;
        }

        if (SpellCooldownReady() == false)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns false for a null target (alerting only when alert is true), true for the hero itself
    /// without measuring distance, and otherwise compares distance against CalculateRange. Any
    /// other target needs an Inhabitant component for the distance check.
    /// </summary>
    public bool InRange(GameObject enemy, bool alert)
    {
        if (enemy == null)
        {
            if (alert == true)
            {
                Debug.Log("Spell->InRange: You must select a target");
                UI.current.Alert("You must select a target");
            }
            return false;
        }
        if (enemy == Hero.current.gameObject)
        {
            return true;
        }
        if (Distance.CheckWithin(Hero.current, enemy.GetComponent<Inhabitant>(), CalculateRange()) == true)
        {
            return true;
        }

        else
        {
            if (alert == true)
            {
                UI.current.Alert("You are out of range for this spell");
            }
            return false;
        }
    }

    /// <summary>
    /// meleeSelects and aoeWithoutTarget bypass every target rule, since those spells pick their
    /// own target or need none. Otherwise the enemy and player branches each run when their flag is
    /// set, so a spell with both flags has to pass both.
    /// </summary>
    public bool TargetOK()
    {
        if (meleeSelects == true)
        {
            return true;
        }
        if (aoeWithoutTarget == true)
        {
            return true;
        }
        if (playerToEnemy == true)
        {
            if (target == null)
            {
                UI.current.Alert("You must select a target");
                Debug.Log("Spell->TargetOK: You must select a target");
                return false;
            }
            // A target without an Inhabitant returns false with only a log line and no UI alert.
            if (target.GetComponent<Inhabitant>() == null)
            {
                Debug.Log("Spell.TargetOK: Unable to get Inhabitant script from GameObject, returning false");
                return false;
            }
            else if (target.GetComponent<Inhabitant>().isEnemy == false)
            {
                UI.current.Alert("This spell cannot be cast on that target");
                return false;
            }
            if (canCastOnDead == false && target.GetComponent<Inhabitant>().alive == false)
            {
                UI.current.Alert("You cannot cast this spell on dead targets.");
                return false;
            }
        }
        if (playerToPlayer == true)
        {
            if (target == null)
            {
                UI.current.Alert("You must select a target");
                return false;
            }
            var targetInhabitant = target.GetComponent<Inhabitant>();
            if (targetInhabitant == null)
            {
                Debug.Log("Spell.TargetOK: Unable to get Inhabitant script from GameObject, returning false");
                return false;
            }
            else if (playerToSelf == true && targetInhabitant.isHero == true)
            {
                return true;
            }
            else if ((targetInhabitant.isPlayer == false && targetInhabitant.isNPC == false))
            {
                UI.current.Alert("This spell cannot be cast on that target");
                return false;
            }
            if (canCastOnDead == false && targetInhabitant.alive == false)
            {
                UI.current.Alert("You cannot cast this spell on dead targets.");
                return false;
            }
        }
        return true;
    }

    public bool GlobalCooldownReady()
    {
        if (ignoresGlobalCooldown == true)
        {
            return true;
        }
        // Any value above zero blocks the cast, and the alert shows the raw remaining value.
        if (Hero.current.globalCooldown > 0)
        {
            UI.current.Alert("Global cooldown: " + Hero.current.globalCooldown);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Any remaining time above zero for cooldownID blocks the cast.
    /// </summary>
    public bool SpellCooldownReady()
    {
        if (Hero.current.GetSpellCooldown(cooldownID) > 0)
        {
            UI.current.Alert("Spell not ready, remaining: " + Hero.current.GetSpellCooldown(cooldownID));
            return false;
        }
        return true;
    }

    /// <summary>
    /// Hands this spell instance to the hero; the global cooldown is started separately by
    /// TriggerGlobalCooldown.
    /// </summary>
    public void TriggerCooldown()
    {
        Hero.current.TriggerSpellCooldown(this);
    }


    /// <summary>
    /// Overridable source for the non-weapon cooldown before reduction.
    /// </summary>
    public virtual float GetBaseCooldown()
    {
        return cooldownMax;
    }

    /// <summary>
    /// Weapon skills take the averaged weapon cooldown with no reduction; all others scale the base
    /// by one minus the hero's cooldownReduction. Example: cooldownMax 10 with cooldownReduction
    /// 0.2 gives 10 * 0.8 = 8.
    /// </summary>
    public float GetMaxCooldown()
    {
        if (isWeaponSkill == true)
        {
            return GetCooldownFromWeapons();
        }
        return (GetBaseCooldown() * (1 - (float)Hero.current.cooldownReduction));
    }

    public void TriggerGlobalCooldown()
    {
        Hero.current.StartGlobalCooldown();
    }

    /// <summary>
    /// Sums the weighted damage of allowed equipped weapons and floors the total. A matching
    /// primary uses primaryWeight; a matching secondary uses secondaryWeight, or primaryWeight when
    /// the primary did not match, so a lone secondary counts as the main weapon. A secondaryWeight
    /// of zero or less ignores the secondary. Example: primary 10 at 1.0 and secondary 7 at 0.5
    /// give floor(13.5) = 13; with only the secondary, 7 * 1.0 = 7.
    /// </summary>
    protected float CalculateWeaponDamage(float primaryWeight, float secondaryWeight, List<int> allowedWeaponTypes)
    {
        bool hasPrimary = false;
        float usedWeapons = 0;
        float damage = 0;
        if (Hero.current.primaryWeapon != null && allowedWeaponTypes.Contains(Hero.current.primaryWeapon.itemSubtypeID))
        {
            damage += Hero.current.primaryWeapon.damage * primaryWeight;
            usedWeapons += 1;
            hasPrimary = true;
        }
        if (secondaryWeight > 0 && Hero.current.secondaryWeapon != null && allowedWeaponTypes.Contains(Hero.current.secondaryWeapon.itemSubtypeID))
        {
            usedWeapons += 1;
            if (hasPrimary)
            {
                damage += (Hero.current.secondaryWeapon.damage * secondaryWeight);
            }
            else
            {
                damage += (Hero.current.secondaryWeapon.damage * primaryWeight);
            }
        }
        damage = Mathf.Floor(damage);
        return damage;
    }
    /// <summary>
    /// True only when each list is matched by either hand; one weapon can satisfy both lists if its
    /// subtype appears in both.
    /// </summary>
    protected bool SpellWeaponEquippedBoth(List<int> weaponList1, List<int> weaponList2)
    {
        if (SpellWeaponEquippedAny(weaponList1) == true && SpellWeaponEquippedAny(weaponList2) == true)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// &amp;&amp; binds tighter than ||, so each hand's null check guards only its own Contains
    /// call.
    /// </summary>
    public bool SpellWeaponEquippedAny(List<int> weaponList)
    {
        if (Hero.current.primaryWeapon != null && weaponList.Contains(Hero.current.primaryWeapon.itemSubtypeID)
            || Hero.current.secondaryWeapon != null && weaponList.Contains(Hero.current.secondaryWeapon.itemSubtypeID))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Needs target non-null with an Inhabitant. Draws a fresh spell instance ID from the hero for
    /// each send and sends the target's type code and inhabitant ID with zero coordinates.
    /// </summary>
    public void SendTargetedCastToServer()
    {
        long spellId = Hero.current.GetNextSpellId();
        var castCommand = new SpellCastCommand(spellTypeID, target.GetComponent<Inhabitant>().GetTargetType(),
                                                   target.GetComponent<Inhabitant>().inhabitantID, spellId, 0f, 0f);
        castCommand.Send();
    }
    /// <summary>
    /// Sends only the spell type with the animation-only code; IDs and coordinates are zero.
    /// </summary>
    public void SendAnimationOnlyToServer()
    {
        var castCommand = new SpellCastCommand(spellTypeID, _animationOnlyTarget,
                                                   0, 0, 0, 0);
        
        castCommand.Send();
    }

    /// <summary>
    /// Sends the AoE code with zero coordinates, whereas SendAoEAtCoordsToServer sends the same
    /// code with x and y set and drops z.
    /// </summary>
    public void SendAoECastToServer()
    {
        var castCommand = new SpellCastCommand(spellTypeID, _aoeTarget, 0, 0, 0, 0);
        castCommand.Send();
    }

    public void SendAoEAtCoordsToServer(Vector3 coords)
    {
        Debug.Log("Casting AoEAtCoords to: " + coords.ToString());
        var castCommand = new SpellCastCommand(spellTypeID, _aoeTarget, 0, 0, coords.x, coords.y);
        castCommand.Send();
    }

    /// <summary>
    /// Picks the nearest enemy NPC that the hero faces and has in range, then makes it both the
    /// hero's selection and this spell's target. If nothing qualifies, target and selection stay as
    /// they were.
    /// </summary>
    public void MeleeSelect()
    {
        bool first = true;
        float closestDist = 0;
        GameObject closestEnemy = null;
        foreach(GameObject npc in ActiveNPCs.current.GetNPCsListCopy())
        {
            if (Hero.current.IsFacing(npc, false) && InRange(npc, false))
            {
                // first stays true until an enemy is seen, so non-enemies never seed closestDist;
                // later enemies replace the pick only when strictly closer, so ties keep the
                // earlier one.
                if (first == true && npc.GetComponent<Inhabitant>().isEnemy == true)
                {
                    closestEnemy = npc;
                    closestDist = Distance.GetPrecise(Hero.current.GetComponent<Inhabitant>(),
                                                  npc.GetComponent<Inhabitant>());
                    first = false;
                }
                else if (npc.GetComponent<Inhabitant>().isEnemy == true && Distance.GetPrecise(Hero.current.GetComponent<Inhabitant>(),
                                             npc.GetComponent<Inhabitant>()) < closestDist)
                {
                    closestEnemy = npc;
                    closestDist = Distance.GetPrecise(Hero.current.GetComponent<Inhabitant>(),
                                                  npc.GetComponent<Inhabitant>());
                }
            }
        }
        if (closestEnemy != null)
        {
            Hero.current.selectedGameObject = closestEnemy;
            target = closestEnemy;
            Hero.current.selectedGameObject.GetComponent<Inhabitant>().Select();
        }
    }
     /// <summary>
     /// Same nearest-enemy search as MeleeSelect but without the facing test, so enemies behind the
     /// hero also count.
     /// </summary>
     public void MeleeSelect360()
    {
        bool first = true;
        float closestDist = 0;
        GameObject closestEnemy = null;
        foreach(GameObject npc in ActiveNPCs.current.GetNPCsListCopy())
        {
            if (InRange(npc, false))
            {
                if (first == true && npc.GetComponent<Inhabitant>().isEnemy == true)
                {
                    closestEnemy = npc;
                    closestDist = Distance.GetPrecise(Hero.current.GetComponent<Inhabitant>(),
                                                  npc.GetComponent<Inhabitant>());
                    first = false;
                }
                else if (npc.GetComponent<Inhabitant>().isEnemy == true && Distance.GetPrecise(Hero.current.GetComponent<Inhabitant>(),
                                             npc.GetComponent<Inhabitant>()) < closestDist)
                {
                    closestEnemy = npc;
                    closestDist = Distance.GetPrecise(Hero.current.GetComponent<Inhabitant>(),
                                                  npc.GetComponent<Inhabitant>());
                }
            }
        }
        if (closestEnemy != null)
        {
            Hero.current.selectedGameObject = closestEnemy;
            target = closestEnemy;
            Hero.current.selectedGameObject.GetComponent<Inhabitant>().Select();
        }
    }

    /// <summary>
    /// Factory that builds a new instance on each call, keyed by spellTypeID; any unlisted ID
    /// returns null, so callers need a null check.
    /// </summary>
    public static Spell Get(int spellTypeId)
    {
        switch (spellTypeId)
        {
            case 1:
                return new SwordSlash();
            case 2:
                return new PrecisionStrike();
            case 3:
                return new Whirl();
            case 4:
                return new DualWieldBroadswords();
            case 5:
                return new BloodRage();
            case 6:
                return new Block();
            case 7:
                return new Mock();
            case 8:
                return new ShieldSmash();
            case 9:
                return new Dive();
            case 10:
                return new SteelSkinned();
            case 11:
                return new Rush();
            case 12:
                return new Slice();
            case 13:
                return new Knee();
            case 14:
                return new Maneuver();
            case 15:
                return new PressAdvantage();
            case 16:
                return new Shoot();
            case 17:
                return new Hobble();
            case 18:
                return new ArmorPiercing();
            case 19:
                return new ScatterShot();
            case 20:
                return new Snipe();
            case 21:
                return new ThrowVial();
            case 22:
                return new Overdose();
			case 23:
				return new Contagion();
			case 24:
				return new Ganbei();
			case 25:
				return new Mutate();
                // Cases 61 to 63 sit among the early IDs but are matched by value, so their
                // position in the switch does not matter.
                case 61:
                return new Mutate_Claw();
                case 62:
                return new Mutate_Bite();
                case 63:
                return new Mutate_Pounce();
            case 26:
                return new Fireball();
            case 27:
                return new Engulf();
            case 28:
                return new FireStorm();
            case 29:
                return new Phoenix();
            case 30:
                return new HotterThanHot();
            case 31:
                return new Gush();
            case 32:
                return new Drench();
            case 33:
                return new SirenOfTheSea();
            case 34:
                return new Tsunami();
            case 35:
                return new Fog();
            case 51:
                return new DarkPurpose();
            case 52:
                return new Treachery();
            case 53:
                return new Temptation();
            case 54:
                return new Reclamation();
            case 55:
                return new Invasion();
            case 41:
                return new InnerSurge();
            case 42:
                return new DirectIntervention();
            case 43:
                return new StreamOfLife();
            case 44:
                return new SacredGround();
            case 45: 
                return new WillOfTheGods();
            case 46:
                return new FireWhenReady();
            case 47:
                return new ItsJustAScratch();
            case 48:
                return new WatchHowISoar();
            case 49:
                return new StandTogether();
            case 50:
                return new HailToTheKingBaby();
            case 56:
                return new Sneak();
            case 57:
                return new Disappear();
            case 200:
                return new Challenge();
            case 201:
                return new DualThreat();
            case 202:
                return new RaidersShot();
            case 203:
                return new PoisonedBlade();
            case 204:
                return new SlashAndBurn();
            case 205:
                return new DrowningBlade();
            case 206:
                return new SlashOfLight();
            case 207:
                return new Scythe();
            case 208:
                return new ThrillingHeroics();
            case 209:
                return new SwiftRetribution();
            case 210:
                return new ShieldLaunch();
            case 211:
                return new InfectedShield();
            case 212:
                return new HeatShield();
            case 213:
                return new WaterProof();
            case 216:
                return new ImInvincible();
            case 214:
                return new ShieldOfLight();
            case 215:
                return new Revenge();
            case 217:
                return new GrapplingHook();
            case 218:
                return new Intravenous();
            case 219:
                return new FirePit();
            case 220:
                return new Sinkhole();
            case 221:
                return new DodgeABullet();
            case 222:
                return new Gangrenous();
            case 223:
                return new HitMeAlready();
            case 224:
                return new TranquilizerDart();
            case 225:
                return new FlameThrower();
            case 226:
                return new WaterCannon();
            case 227:
                return new VariablePayload();
            case 228:
                return new BoomStick();
            case 229:
                return new CalledShot();
            case 230:
                return new FireTonic();
            case 231:
                return new EnergyDrink();
            case 232:
                return new HealingTonic();
            case 233:
                return new InfectedMinions();
            case 234:
                return new DrinkIt();
            case 235:
                return new SteamBlast();
            case 236:
                return new PurgingFlames();
            case 237:
                return new MinionsAblaze();
            case 238:
                return new FeelTheBurn();
            case 239:
                return new SpringOfLife();
            case 240:
                return new DarkWater();
            case 241:
                return new AllWashedUp();
            case 242:
                return new LifeAfterDeath();
            case 243:
                return new TheDrIsIn();
            case 244:
                return new BadToTheBone();
            case 9999:
                return new RangeFinder();
            case 500:
                return new Retaliate();
            case 501:
                return new ShieldOfLightHit();
            case 502:
                return new InfectedShieldHit();
            case 503:
                return new ImInvincibleHit();
            case 504:
                return new CalledShotHit();
            case 505:
                return new MinionsAblazeHit();
            case 506:
                return new DarkWaterHit();
            case 10001:
                return new Claw();
            case 10002:
                return new Bite();
            case 10003:
                return new CannonBlast();
            case 10004:
                return new CallForHelp();
            case 10005:
                return new SirenCall();
            case 10006:
                return new MindClaw();
            case 10007:
                return new LifePrey();
            case 10008:
                return new SwingWithGrapple();
            default:
                return null;
        }
    }
    /// <summary>
    /// Joins the names of one or two classes with a comma, e.g. {5, 6} gives "Fire, Water"; an
    /// empty array or more than two entries give an empty string.
    /// </summary>
    public string SpellSkills()
    {
        if (spellClasses.Length == 1)
        {
            return SkillName(spellClasses[0]);
        }
        if (spellClasses.Length == 2)
        {
            return SkillName(spellClasses[0]) + ", " + SkillName(spellClasses[1]);
        }
        else
        {
            return "";
        }
    }
    /// <summary>
    /// Integers follow the SpellClasses ordinals; any other value returns an empty string.
    /// </summary>
    public static string SkillName(int skill)
    {
        switch (skill)
        {
            case 0:
                return "Swords";
            case 1:
                return "Shields";
            case 2:
                return "Close Combat";
            case 3:
                return "Marksmanship";
            case 4:
                return "Alchemy";
            case 5:
                return "Fire";
            case 6:
                return "Water";
            case 7:
                return "Lightning";
            case 9:
                return "Healing";
            case 8:
                return "Dark Magic";
            case 10:
                return "Stealth";
            case 11:
                return "Charisma";
			case 9999:
				return "Development";
            default:
                return "";
        }
    }
    public virtual void CastOnClient(bool heros)
    {
        //all derived spells should define a CastOnClient that allows them to be visually added to a character when they cast.
    }


    /// <summary>
    /// Treats sorting layer names as dot-separated pairs and keeps the source's first part with the
    /// effect's second. Example: source "Hero.Main" and effect "Fx.Front" make the effect
    /// "Hero.Front". Both objects need a SpriteRenderer, and the effect's layer name needs a dot
    /// for effectLayer[1] to exist.
    /// </summary>
    public void SetLayer(GameObject source, GameObject spellEffect)
    {

        string[] sourceLayer = source.GetComponent<SpriteRenderer>().sortingLayerName.Split('.');
        string[] effectLayer = spellEffect.GetComponent<SpriteRenderer>().sortingLayerName.Split('.');
        spellEffect.GetComponent<SpriteRenderer>().sortingLayerName = sourceLayer[0] + "." + effectLayer[1];
    }
};
