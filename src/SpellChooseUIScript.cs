/*
 * Runs a spell-picking panel. When it opens, it blocks the player's gameplay input, shows a filter
 * toggle for each skill group the hero has points in, and turns on the spell entries that the
 * hero's skill points unlock under the current filter. Changing a toggle goes through Filter,
 * which maps the toggles to the integer typeFilter and then reruns Clear and PopulateSpells.
 * ShowSpellInfo records a spell id in currentSpell and fills the detail rows from that spell's
 * data. Select or SelectFromInfo then passes the id, with spellButtonID, to
 * SpellBarAssignmentUIScript and toggles the panel through UI; whether a gamepad is connected
 * decides focus handling and the close-prompt icon.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps little state of its own: typeFilter, spellButtonID, currentSpell and sender. Each time a
/// refresh method runs, it rebuilds every visible list entry and detail row from Hero.current and
/// the Spell data.
/// </summary>
public class SpellChooseUIScript : MonoBehaviour
{
    /// <summary>
    /// Static handle assigned in Awake. If more than one instance wakes, the one that woke last is
    /// the one stored here.
    /// </summary>
    public static SpellChooseUIScript current;

    /// <summary>
    /// Filter toggles: one per skill group, plus allToggle. Filter reads their isOn states in a
    /// fixed order, SelectFilters turns on the toggles whose group has points, and lightningToggle
    /// is always switched off by SelectFilters.
    /// </summary>
    public Toggle allToggle;
    public Toggle swordsToggle;
    public Toggle shieldsToggle;
    public Toggle closeCombatToggle;
    public Toggle marksmanshipToggle;
    public Toggle alchemyToggle;
    public Toggle fireToggle;
    public Toggle waterToggle;
    public Toggle lightningToggle;
    public Toggle healingToggle;
    public Toggle stealthToggle;
    public Toggle charismaToggle;

    /// <summary>
    /// Detail-pane widgets that ShowSpellInfo fills and Clear blanks or hides. Each stat has a
    /// label and a text that are shown together, and only when the stat applies to the chosen
    /// spell.
    /// </summary>
    public Text spellName;
    public Text spellSkill;
    public Image spellIcon;
    public Text typeLabel;
    public Text typeText;
    public Text damageLabel;
    public Text damageText;
    public Text healingLabel;
    public Text healingText;
    public Text dotLabel;
    public Text dotText;
    public Text hotLabel;
    public Text hotText;
    public Text cooldownLabel;
    public Text cooldownText;
    public Text rangeLabel;
    public Text rangeText;
    public Text description;

    /// <summary>
    /// Scene objects for the spell list. On every call, PopulateSpells sets the active state of
    /// each entry it names, so the state an entry was saved with in the scene is overwritten as
    /// soon as the panel opens.
    /// </summary>
    public GameObject none;
    public GameObject swordSlash;
    public GameObject precisionStrike;
    public GameObject whirl;
    public GameObject bloodRage;
    public GameObject mock;
    public GameObject dive;
    public GameObject steelSkinned;
    public GameObject rush;
    public GameObject slice;
    public GameObject knee;
    public GameObject maneuver;
    public GameObject pressAdvantage;
    public GameObject shoot;
    public GameObject hobble;
    public GameObject armorPiercing;
    public GameObject scatterShot;
    public GameObject snipe;
    public GameObject throwVial;
    public GameObject overdose;
    public GameObject contagion;
    public GameObject ganbei;
    public GameObject mutate;
    public GameObject mutateClaw;
    public GameObject mutateBite;
    public GameObject mutatePounce;
    public GameObject shieldSmash;
    public GameObject fireball;
    public GameObject engulf;
    public GameObject drench;
    public GameObject sirenOfTheSea;
    public GameObject tsunami;
    public GameObject fog;
    public GameObject fireStorm;
    public GameObject phoenix;
    public GameObject hotterThanHot;
    public GameObject gush;
    public GameObject darkPurpose;
    public GameObject treachery;
    public GameObject temptation;
    public GameObject reclamation;
    public GameObject invasion;
    public GameObject innerSurge;
    public GameObject directIntervention;
    public GameObject streamOfLife;
    public GameObject sacredGround;
    public GameObject willOfTheGods;
    public GameObject fireWhenReady;
    public GameObject itsJustAScratch;
    public GameObject watchHowISoar;
    public GameObject standTogether;
    public GameObject hailToTheKingBaby;
    public GameObject sneak;
    public GameObject disappear;
    public GameObject challenge;
    public GameObject dualThreat;
    public GameObject raidersShot;
    public GameObject poisonedBlade;
    public GameObject slashAndBurn;
    public GameObject drowningBlade;
    public GameObject slashOfLight;
    public GameObject scythe;
    public GameObject thrillingHeroics;
    public GameObject swiftRetribution;
    public GameObject shieldLaunch;
    public GameObject infectedShield;
    public GameObject heatShield;
    public GameObject waterProof;
    public GameObject imInvincible;
    public GameObject shieldOfLight;
    public GameObject revenge;
    public GameObject grapplingHook;
    public GameObject intravenous;
    public GameObject firePit;
    public GameObject sinkhole;
    public GameObject dodgeABullet;
    public GameObject gangrenous;
    public GameObject hitMeAlready;
    public GameObject tranquilizerDart;
    public GameObject flameThrower;
    public GameObject waterCannon;
    public GameObject variablePayload;
    public GameObject boomStick;
    public GameObject calledShot;
    public GameObject fireTonic;
    public GameObject energyDrink;
    public GameObject healingTonic;
    public GameObject infectedMinions;
    public GameObject drinkIt;
    public GameObject steamBlast;
    public GameObject purgingFlames;
    public GameObject minionsAblaze;
    public GameObject feelTheBurn;
    public GameObject springOfLife;
    public GameObject darkWater;
    public GameObject allWashedUp;
    public GameObject lifeAfterDeath;
    public GameObject theDrIsIn;
    public GameObject badToTheBone;

    /// <summary>
    /// Switched on at the end of every PopulateSpells call, whatever the filter or the hero's
    /// points.
    /// </summary>
    public GameObject rangerFinder;

    /// <summary>
    /// Filter code read by PopulateSpells. 0 passes every group; 1 shield, 2 close combat, 3
    /// marksmanship, 4 alchemy, 5 fire, 6 water, 8 dark magic, 9 healing, 10 stealth, 11 charisma,
    /// 12 sword.
    /// </summary>
    public int typeFilter;
    /// <summary>
    /// Spell bar slot that Select passes on with the chosen id. Nothing in this class writes it, so
    /// it has to hold the right slot before a choice is committed.
    /// </summary>
    public int spellButtonID;
    /// <summary>
    /// Id last passed to ShowSpellInfo, and the id that SelectFromInfo commits. It is stored before
    /// the spell lookup, so it holds the id even when no spell is found.
    /// </summary>
    public int currentSpell;

    /// <summary>
    /// Button focused in OnEnable, but only when at least one gamepad is connected, so controller
    /// navigation has a starting point inside the panel.
    /// </summary>
    public Button selectedButtonOnEnable;
    /// <summary>
    /// Button that gets focus back when the panel is disabled. This class only reads it and sets it
    /// to null; it never assigns a button to it.
    /// </summary>
    public Button sender;

    /// <summary>
    /// Close prompt for controller users. ShowHideCloseControllerIcon sets its sprite and
    /// visibility every frame.
    /// </summary>
    public Image controllerCloseImage;

    /// <summary>
    /// Unity runs Awake before OnEnable on the same object, so current is already set by the time
    /// the panel's first refresh runs.
    /// </summary>
    private void Awake()
    {
        current = this;
    }
    /// <summary>
    /// Runs each time the panel object is activated. It first disables the Player action map in
    /// UI.current.controls, so gameplay actions do not fire while a spell is being chosen.
    /// typeFilter is not reset here, so the list reopens under whichever filter was last applied.
    /// </summary>
    void OnEnable()
    {
        UI.current.controls.Player.Disable();

        // Order matters. Clear empties the detail pane from any earlier visit, SelectFilters
        // exposes the toggles the hero qualifies for, and PopulateSpells then fills the list under
        // the kept typeFilter.
        Clear();
        SelectFilters();
        PopulateSpells();

        // Focus is set only when a gamepad is present. Mouse-only play gets no preselected button.
        if(UnityEngine.InputSystem.Gamepad.all.Count > 0)
        {
            selectedButtonOnEnable.Select();
        }
    }
    /// <summary>
    /// On close, gives focus back to sender and forgets it, but only when a gamepad is connected.
    /// Without a gamepad nothing happens, and sender keeps its reference until a later close with a
    /// gamepad connected.
    /// </summary>
    void OnDisable()
    {
        if(sender != null)
        {
            if(UnityEngine.InputSystem.Gamepad.all.Count > 0)
            {
                sender.Select();
                sender = null;
            }
        }
        
    }
    // Update is called once per frame
    void Update()
    {
        // Polled every frame so that connecting or disconnecting a controller while the panel is
        // open updates the prompt without reopening the panel.
        ShowHideCloseControllerIcon();        
    }

    /// <summary>
    /// The prompt is visible only while at least one gamepad is connected. It uses psOSprite when
    /// UI.current.isDSController is set and xboxBSprite otherwise, so the choice rests entirely on
    /// that flag kept by UI.
    /// </summary>
    void ShowHideCloseControllerIcon()
    {
        if(UnityEngine.InputSystem.Gamepad.all.Count > 0)
        {
            controllerCloseImage.gameObject.SetActive(true);

            if(UI.current.isDSController)
            {
                controllerCloseImage.sprite = UI.current.psOSprite;
            }
            else
            {
                controllerCloseImage.sprite = UI.current.xboxBSprite;
            }
        }
        else
        {
            controllerCloseImage.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Reveals the toggle of each skill group in which the hero has at least one point. It only
    /// switches toggles on: a group at zero leaves its toggle in whatever active state it already
    /// had. For example, spFire 3 turns fireToggle on, while spFire 0 leaves fireToggle as it was.
    /// </summary>
    public void SelectFilters()
    {
        Hero hero = Hero.current;

        if (hero.spSword > 0)
        {
            swordsToggle.gameObject.SetActive(true);
        }
        if (hero.spShield > 0)
        {
            shieldsToggle.gameObject.SetActive(true);
        }
        if (hero.spCloseCombat > 0)
        {
            closeCombatToggle.gameObject.SetActive(true);
        }
        if (hero.spMarksmanship > 0)
        {
            marksmanshipToggle.gameObject.SetActive(true);
        }
        if (hero.spAlchemy > 0)
        {
            alchemyToggle.gameObject.SetActive(true);
        }
        if (hero.spFire > 0)
        {
            fireToggle.gameObject.SetActive(true);
        }
        if (hero.spWater > 0)
        {
            waterToggle.gameObject.SetActive(true);
        }
        if (hero.spHealing > 0)
        {
            healingToggle.gameObject.SetActive(true);
        }
        if (hero.spStealth > 0)
        {
            stealthToggle.gameObject.SetActive(true);
        }
        if (hero.spCharisma > 0)
        {
            charismaToggle.gameObject.SetActive(true);
        }
        // lightningToggle is hidden whatever the hero's points. It is the last step, so it is
        // inactive after every call.
        lightningToggle.gameObject.SetActive(false);
    }

    /// <summary>
    /// The toggle argument only gates the work and is logged. The filter code comes from scanning
    /// all toggles in a fixed order, with allToggle first, and the first one found on wins; if
    /// allToggle and fireToggle were both on, typeFilter would become 0. If no toggle is on,
    /// typeFilter keeps its previous value. A call for a toggle that has just turned off does
    /// nothing.
    /// </summary>
    public void Filter(Toggle toggle)
    {
        if (toggle.isOn)
        {
            Debug.Log("SpellChooserUIScript->Filter: filter for " + toggle.name);

            // The chain's order sets priority when more than one toggle reports isOn. The codes
            // assigned here are the ones that PopulateSpells compares against.
            if(allToggle.isOn)
            {
                typeFilter = 0;
            }
            else if (swordsToggle.isOn)
            {
                typeFilter = 12;
            }
            else if (shieldsToggle.isOn)
            {
                typeFilter = 1;
            }
            else if (closeCombatToggle.isOn)
            {
                typeFilter = 2;
            }
            else if (marksmanshipToggle.isOn)
            {
                typeFilter = 3;
            }
            else if (alchemyToggle.isOn)
            {
                typeFilter = 4;
            }
            else if (fireToggle.isOn)
            {
                typeFilter = 5;
            }
            else if (waterToggle.isOn)
            {
                typeFilter = 6;
            }
            else if (lightningToggle.isOn)
            {
                typeFilter = 7;
            }
            else if (healingToggle.isOn)
            {
                typeFilter = 9;
            }
            else if (stealthToggle.isOn)
            {
                typeFilter = 10;
            }
            else if (charismaToggle.isOn)
            {
                typeFilter = 11;
            }

            // The detail pane is cleared before the list is rebuilt, so it no longer describes a
            // spell that the new filter may hide.
            Clear();
            PopulateSpells();
        }
    }


    /// <summary>
    /// Decides, for every spell entry it names, whether that entry is shown, using only the hero's
    /// current skill points and typeFilter. Every block sets its entries on or off in both
    /// branches, so the result never depends on what was active before. Single-skill entries unlock
    /// at steps of 1, 5, 10, 15 and 20, though some groups start higher. Cross-skill entries need
    /// at least 5 in both skills and show under filter 0 or under either skill's code.
    /// </summary>
    public void PopulateSpells()
    {
        Hero hero = Hero.current;
        //Single Skills

        //Sword
        if (typeFilter == 0 || typeFilter == 12)
        {
            // Sword entries appear under filter 0 or 12. With spSword 12, swordSlash,
            // precisionStrike and whirl turn on and bloodRage stays off; under any other filter
            // the else branch hides all four.
            if (hero.spSword >= 1)
            {
                swordSlash.SetActive(true);
            }
            else
            {
                swordSlash.SetActive(false);
            }
            if (hero.spSword >= 5)
            {
                precisionStrike.SetActive(true);
            }
            else
            {
                precisionStrike.SetActive(false);
            }
            if (hero.spSword >= 10)
            {
                whirl.SetActive(true);
            }
            else
            {
                whirl.SetActive(false);
            }
            if (hero.spSword >= 20)
            {
                bloodRage.SetActive(true);
            }
            else
            {
                bloodRage.SetActive(false);
            }
        }
        else
        {
            swordSlash.SetActive(false);
            precisionStrike.SetActive(false);
            whirl.SetActive(false);
            bloodRage.SetActive(false);
        }

        //Shield
        if (typeFilter == 0 || typeFilter == 1)
        {
            // The shield group has no entry at 1 point. mock is first, at 5, followed by
            // shieldSmash at 10, dive at 15 and steelSkinned at 20. A hero with spShield 1 to 4
            // therefore gets the shield toggle but no single-skill shield entries.
            if (hero.spShield >= 5)
            {
                mock.SetActive(true);
            }
            else
            {
                mock.SetActive(false);
            }
            if (hero.spShield >= 10)
            {
                shieldSmash.SetActive(true);
            }
            else
            {
                shieldSmash.SetActive(false);
            }
            if (hero.spShield >= 15)
            {
                dive.SetActive(true);
            }
            else
            {
                dive.SetActive(false);
            }
            if (hero.spShield >= 20)
            {
                steelSkinned.SetActive(true);
            }
            else
            {
                steelSkinned.SetActive(false);
            }
        }
        else
        {
            mock.SetActive(false);
            shieldSmash.SetActive(false);
            dive.SetActive(false);
            steelSkinned.SetActive(false);
        }
        //Close Combat
        if (typeFilter == 0 || typeFilter == 2)
        {
            // Close combat has five steps. With spCloseCombat 9, only rush and slice pass their
            // checks; knee, maneuver and pressAdvantage stay off until 10, 15 and 20.
            if (hero.spCloseCombat >= 1)
            {
                rush.SetActive(true);
            }
            else
            {
                rush.SetActive(false);
            }
            if (hero.spCloseCombat >= 5)
            {
                slice.SetActive(true);
            }
            else
            {
                slice.SetActive(false);
            }
            if (hero.spCloseCombat >= 10)
            {
                knee.SetActive(true);
            }
            else
            {
                knee.SetActive(false);
            }
            if (hero.spCloseCombat >= 15)
            {
                maneuver.SetActive(true);
            }
            else
            {
                maneuver.SetActive(false);
            }
            if (hero.spCloseCombat >= 20)
            {
                pressAdvantage.SetActive(true);
            }
            else
            {
                pressAdvantage.SetActive(false);
            }
        }
        else
        {
            rush.SetActive(false);
            slice.SetActive(false);
            knee.SetActive(false);
            maneuver.SetActive(false);
            pressAdvantage.SetActive(false);
        }
        //Marksmanship
        if (typeFilter == 0 || typeFilter == 3)
        {
            // The thresholds are inclusive. With spMarksmanship 15, shoot, hobble, armorPiercing
            // and scatterShot turn on, and snipe stays off until 20.
            if (hero.spMarksmanship >= 1)
            {
                shoot.SetActive(true);
            }
            else
            {
                shoot.SetActive(false);
            }
            if (hero.spMarksmanship >= 5)
            {
                hobble.SetActive(true);
            }
            else
            {
                hobble.SetActive(false);
            }
            if (hero.spMarksmanship >= 10)
            {
                armorPiercing.SetActive(true);
            }
            else
            {
                armorPiercing.SetActive(false);
            }
            if (hero.spMarksmanship >= 15)
            {
                scatterShot.SetActive(true);
            }
            else
            {
                scatterShot.SetActive(false);
            }
            if (hero.spMarksmanship >= 20)
            {
                snipe.SetActive(true);
            }
            else
            {
                snipe.SetActive(false);
            }
        }
        else
        {
            shoot.SetActive(false);
            hobble.SetActive(false);
            armorPiercing.SetActive(false);
            scatterShot.SetActive(false);
            snipe.SetActive(false);
        }
        //Alchemy
        if (typeFilter == 0 || typeFilter == 4)
        {
            // Alchemy answers to filter 0 or 4. With spAlchemy 5, throwVial and overdose show, and
            // contagion waits for 10.
            if (hero.spAlchemy >= 1)
            {
                throwVial.SetActive(true);
            }
            else
            {
                throwVial.SetActive(false);
            }
            if (hero.spAlchemy >= 5)
            {
                overdose.SetActive(true);
            }
            else
            {
                overdose.SetActive(false);
            }
            if (hero.spAlchemy >= 10)
            {
                contagion.SetActive(true);
            }
            else
            {
                contagion.SetActive(false);
            }
            if (hero.spAlchemy >= 15)
            {
                ganbei.SetActive(true);
            }
            else
            {
                ganbei.SetActive(false);
            }
            // mutate and its three sub-entries share the single 20-point check, so they always
            // appear or vanish together. At 19 alchemy none of the four shows.
            if (hero.spAlchemy >= 20)
            {
                mutate.SetActive(true);

                mutateClaw.SetActive(true);
                mutateBite.SetActive(true);
                mutatePounce.SetActive(true);
            }
            else
            {
                mutate.SetActive(false);

                mutateClaw.SetActive(false);
                mutateBite.SetActive(false);
                mutatePounce.SetActive(false);
            }
        }
        else
        {
            // The hidden branch also turns off the mutate sub-entries, so none of them stays
            // visible after switching to another group's filter.
            throwVial.SetActive(false);
            overdose.SetActive(false);
            contagion.SetActive(false);
            ganbei.SetActive(false);
            mutate.SetActive(false);

            mutateClaw.SetActive(false);
            mutateBite.SetActive(false);
            mutatePounce.SetActive(false);
        }
        //Fire
        if (typeFilter == 0 || typeFilter == 5)
        {
            // Fire entries are listed in threshold order: fireball 1, engulf 5, fireStorm 10,
            // phoenix 15 and hotterThanHot 20. With spFire 10, the first three show.
            if (hero.spFire >= 1)
            {
                fireball.SetActive(true);
            }
            else
            {
                fireball.SetActive(false);
            }
            if (hero.spFire >= 5)
            {
                engulf.SetActive(true);
            }
            else
            {
                engulf.SetActive(false);
            }
            if (hero.spFire >= 10)
            {
                fireStorm.SetActive(true);
            }
            else
            {
                fireStorm.SetActive(false);
            }
            if (hero.spFire >= 15)
            {
                phoenix.SetActive(true);
            }
            else
            {
                phoenix.SetActive(false);
            }
            if (hero.spFire >= 20)
            {
                hotterThanHot.SetActive(true);
            }
            else
            {
                hotterThanHot.SetActive(false);
            }
        }
        else
        {
            fireball.SetActive(false);
            engulf.SetActive(false);
            fireStorm.SetActive(false);
            phoenix.SetActive(false);
            hotterThanHot.SetActive(false);
        }
        //Water
        if (typeFilter == 0 || typeFilter == 6)
        {
            // Water follows the same pattern. gush needs 1 and drench needs 5, so with spWater 4
            // only gush is shown.
            if (hero.spWater >= 1)
            {
                gush.SetActive(true);
            }
            else
            {
                gush.SetActive(false);
            }
            if (hero.spWater >= 5)
            {
                drench.SetActive(true);
            }
            else
            {
                drench.SetActive(false);
            }
            if (hero.spWater >= 10)
            {
                sirenOfTheSea.SetActive(true);
            }
            else
            {
                sirenOfTheSea.SetActive(false);
            }
            if (hero.spWater >= 15)
            {
                tsunami.SetActive(true);
            }
            else
            {
                tsunami.SetActive(false);
            }
            if (hero.spWater >= 20)
            {
                fog.SetActive(true);
            }
            else
            {
                fog.SetActive(false);
            }
        }
        else
        {
            gush.SetActive(false);
            drench.SetActive(false);
            sirenOfTheSea.SetActive(false);
            tsunami.SetActive(false);
            fog.SetActive(false);
        }
        //Dark Magic
        if (typeFilter == 0 || typeFilter == 8)
        {
            // The dark magic block shows entries only when typeFilter is 0 or 8. Its thresholds
            // read spDarkMagic, from darkPurpose at 1 to invasion at 20.
            if (hero.spDarkMagic >= 1)
            {
                darkPurpose.SetActive(true);
            }
            else
            {
                darkPurpose.SetActive(false);
            }
            if (hero.spDarkMagic >= 5)
            {
                treachery.SetActive(true);
            }
            else
            {
                treachery.SetActive(false);
            }
            if (hero.spDarkMagic >= 10)
            {
                temptation.SetActive(true);
            }
            else
            {
                temptation.SetActive(false);
            }
            if (hero.spDarkMagic >= 15)
            {
                reclamation.SetActive(true);
            }
            else
            {
                reclamation.SetActive(false);
            }
            if (hero.spDarkMagic >= 20)
            {
                invasion.SetActive(true);
            }
            else
            {
                invasion.SetActive(false);
            }
        }
        else
        {
            darkPurpose.SetActive(false);
            treachery.SetActive(false);
            temptation.SetActive(false);
            reclamation.SetActive(false);
            invasion.SetActive(false);
        }
        //Healing
        if (typeFilter == 0 || typeFilter == 9)
        {
            // Healing entries step from innerSurge at 1 to willOfTheGods at 20. With spHealing 16,
            // every entry except willOfTheGods is on.
            if (hero.spHealing >= 1)
            {
                innerSurge.SetActive(true);
            }
            else
            {
                innerSurge.SetActive(false);
            }
            if (hero.spHealing >= 5)
            {
                directIntervention.SetActive(true);
            }
            else
            {
                directIntervention.SetActive(false);
            }
            if (hero.spHealing >= 10)
            {
                streamOfLife.SetActive(true);
            }
            else
            {
                streamOfLife.SetActive(false);
            }
            if (hero.spHealing >= 15)
            {
                sacredGround.SetActive(true);
            }
            else
            {
                sacredGround.SetActive(false);
            }
            if (hero.spHealing >= 20)
            {
                willOfTheGods.SetActive(true);
            }
            else
            {
                willOfTheGods.SetActive(false);
            }
        }
        else
        {
            innerSurge.SetActive(false);
            directIntervention.SetActive(false);
            streamOfLife.SetActive(false);
            sacredGround.SetActive(false);
            willOfTheGods.SetActive(false);
        }
        //Charisma
        if (typeFilter == 0 || typeFilter == 11)
        {
            // Charisma answers to filter 0 or 11. With spCharisma 5, fireWhenReady and
            // itsJustAScratch show.
            if (hero.spCharisma >= 1)
            {
                fireWhenReady.SetActive(true);
            }
            else
            {
                fireWhenReady.SetActive(false);
            }
            if (hero.spCharisma >= 5)
            {
                itsJustAScratch.SetActive(true);
            }
            else
            {
                itsJustAScratch.SetActive(false);
            }
            if (hero.spCharisma >= 10)
            {
                watchHowISoar.SetActive(true);
            }
            else
            {
                watchHowISoar.SetActive(false);
            }
            if (hero.spCharisma >= 15)
            {
                standTogether.SetActive(true);
            }
            else
            {
                standTogether.SetActive(false);
            }
            if (hero.spCharisma >= 20)
            {
                hailToTheKingBaby.SetActive(true);
            }
            else
            {
                hailToTheKingBaby.SetActive(false);
            }
        }
        else
        {
            fireWhenReady.SetActive(false);
            itsJustAScratch.SetActive(false);
            watchHowISoar.SetActive(false);
            standTogether.SetActive(false);
            hailToTheKingBaby.SetActive(false);
        }
        //Stealth
        if (typeFilter == 0 || typeFilter == 10)
        {
            // Stealth has only two entries, sneak at 10 and disappear at 20. A hero with 1 to 9
            // stealth sees the stealth toggle, since SelectFilters checks for more than 0, but no
            // stealth entries.
            if (hero.spStealth >= 10)
            {
                sneak.SetActive(true);
            }
            else
            {
                sneak.SetActive(false);
            }
            if (hero.spStealth >= 20)
            {
                disappear.SetActive(true);
            }
            else
            {
                disappear.SetActive(false);
            }
        }
        else
        {
            sneak.SetActive(false);
            disappear.SetActive(false);
        }

        //Cross Skills

        //Sword/Shield
        if (typeFilter == 0 || typeFilter == 12 || typeFilter == 1)
        {
            // The cross-skill pairs start here. Across the ten skills other than stealth, each
            // pair has exactly one entry, and stealth has none. For challenge, spSword 7 with
            // spShield 3 keeps it hidden under every filter; with both at 5 or more it shows under
            // 0, 12 or 1, but not under 5.
            if (hero.spSword >= 5 && hero.spShield >= 5)
            {
                challenge.SetActive(true);
            }
            else
            {
                challenge.SetActive(false);
            }
        }
        else
        {
            challenge.SetActive(false);
        }
        //Sword/Close Combat
        if (typeFilter == 0 || typeFilter == 12 || typeFilter == 2)
        {
            // Each pair block repeats the shape of the first: a three-way filter test, then a
            // check that both skills are at least 5.
            if (hero.spSword >= 5 && hero.spCloseCombat >= 5)
            {
                dualThreat.SetActive(true);
            }
            else
            {
                dualThreat.SetActive(false);
            }
        }
        else
        {
            dualThreat.SetActive(false);
        }
        //Sword/Marksmanship
        if (typeFilter == 0 || typeFilter == 12 || typeFilter == 3)
        {
            if (hero.spSword >= 5 && hero.spMarksmanship >= 5)
            {
                raidersShot.SetActive(true);
            }
            else
            {
                raidersShot.SetActive(false);
            }
        }
        else
        {
            raidersShot.SetActive(false);
        }
        //Sword/Alchemy
        if (typeFilter == 0 || typeFilter == 12 || typeFilter == 4)
        {
            if (hero.spSword >= 5 && hero.spAlchemy >= 5)
            {
                poisonedBlade.SetActive(true);
            }
            else
            {
                poisonedBlade.SetActive(false);
            }
        }
        else
        {
            poisonedBlade.SetActive(false);
        }
        //Sword/Fire
        if (typeFilter == 0 || typeFilter == 12 || typeFilter == 5)
        {
            // Both skills must reach 5. With spSword 7 and spFire 3, slashAndBurn stays hidden
            // under filter 0, 12 or 5 alike, because the AND check fails.
            if (hero.spSword >= 5 && hero.spFire >= 5)
            {
                slashAndBurn.SetActive(true);
            }
            else
            {
                slashAndBurn.SetActive(false);
            }
        }
        else
        {
            slashAndBurn.SetActive(false);
        }
        //Sword/Water
        if (typeFilter == 0 || typeFilter == 12 || typeFilter == 6)
        {
            if (hero.spSword >= 5 && hero.spWater >= 5)
            {
                drowningBlade.SetActive(true);
            }
            else
            {
                drowningBlade.SetActive(false);
            }
        }
        else
        {
            drowningBlade.SetActive(false);
        }
        //Sword/Healing
        if (typeFilter == 0 || typeFilter == 12 || typeFilter == 9)
        {
            if (hero.spSword >= 5 && hero.spHealing >= 5)
            {
                slashOfLight.SetActive(true);
            }
            else
            {
                slashOfLight.SetActive(false);
            }
        }
        else
        {
            slashOfLight.SetActive(false);
        }
        //Sword/Dark Magic
        if (typeFilter == 0 || typeFilter == 12 || typeFilter == 8)
        {
            // This pair and the other dark magic pairs read spDarkMagic and answer to code 8.
            if (hero.spSword >= 5 && hero.spDarkMagic >= 5)
            {
                scythe.SetActive(true);
            }
            else
            {
                scythe.SetActive(false);
            }
        }
        else
        {
            scythe.SetActive(false);
        }
        //Sword/Charisma
        if (typeFilter == 0 || typeFilter == 12 || typeFilter == 11)
        {
            if (hero.spSword >= 5 && hero.spCharisma >= 5)
            {
                thrillingHeroics.SetActive(true);
            }
            else
            {
                thrillingHeroics.SetActive(false);
            }
        }
        else
        {
            thrillingHeroics.SetActive(false);
        }

        //Shield/Close Combat
        if (typeFilter == 0 || typeFilter == 1 || typeFilter == 2)
        {
            // The shield pairs follow. Each one shows under filter 0, 1 or its partner skill's
            // code.
            if (hero.spShield >= 5 && hero.spCloseCombat >= 5)
            {
                swiftRetribution.SetActive(true);
            }
            else
            {
                swiftRetribution.SetActive(false);
            }
        }
        else
        {
            swiftRetribution.SetActive(false);
        }
        //Shield/Marksmanship
        if (typeFilter == 0 || typeFilter == 1 || typeFilter == 3)
        {
            if (hero.spShield >= 5 && hero.spMarksmanship >= 5)
            {
                shieldLaunch.SetActive(true);
            }
            else
            {
                shieldLaunch.SetActive(false);
            }
        }
        else
        {
            shieldLaunch.SetActive(false);
        }
        //Shield/Alchemy
        if (typeFilter == 0 || typeFilter == 1 || typeFilter == 4)
        {
            if (hero.spShield >= 5 && hero.spAlchemy >= 5)
            {
                infectedShield.SetActive(true);
            }
            else
            {
                infectedShield.SetActive(false);
            }
        }
        else
        {
            infectedShield.SetActive(false);
        }
        //Shield/Fire
        if (typeFilter == 0 || typeFilter == 1 || typeFilter == 5)
        {
            if (hero.spShield >= 5 && hero.spFire >= 5)
            {
                heatShield.SetActive(true);
            }
            else
            {
                heatShield.SetActive(false);
            }
        }
        else
        {
            heatShield.SetActive(false);
        }
        //Shield/Water
        if (typeFilter == 0 || typeFilter == 1 || typeFilter == 6)
        {
            if (hero.spShield >= 5 && hero.spWater >= 5)
            {
                waterProof.SetActive(true);
            }
            else
            {
                waterProof.SetActive(false);
            }
        }
        else
        {
            waterProof.SetActive(false);
        }
        //Shield/Charisma
        if (typeFilter == 0 || typeFilter == 1 || typeFilter == 11)
        {
            if (hero.spShield >= 5 && hero.spCharisma >= 5)
            {
                imInvincible.SetActive(true);
            }
            else
            {
                imInvincible.SetActive(false);
            }
        }
        else
        {
            imInvincible.SetActive(false);
        }
        //Shield/Healing
        if (typeFilter == 0 || typeFilter == 1 || typeFilter == 9)
        {
            if (hero.spShield >= 5 && hero.spHealing >= 5)
            {
                shieldOfLight.SetActive(true);
            }
            else
            {
                shieldOfLight.SetActive(false);
            }
        }
        else
        {
            shieldOfLight.SetActive(false);
        }
        //Shield/Dark Magic
        if (typeFilter == 0 || typeFilter == 1 || typeFilter == 8)
        {
            if (hero.spShield >= 5 && hero.spDarkMagic >= 5)
            {
                revenge.SetActive(true);
            }
            else
            {
                revenge.SetActive(false);
            }
        }
        else
        {
            revenge.SetActive(false);
        }

        //Close Combat/Marksmanship
        if (typeFilter == 0 || typeFilter == 2 || typeFilter == 3)
        {
            // The close combat pairs follow. Each one answers to filter 0, 2 or its partner
            // skill's code.
            if (hero.spCloseCombat >= 5 && hero.spMarksmanship >= 5)
            {
                grapplingHook.SetActive(true);
            }
            else
            {
                grapplingHook.SetActive(false);
            }
        }
        else
        {
            grapplingHook.SetActive(false);
        }
        //Close Combat/Alchemy
        if (typeFilter == 0 || typeFilter == 2 || typeFilter == 4)
        {
            if (hero.spCloseCombat >= 5 && hero.spAlchemy >= 5)
            {
                intravenous.SetActive(true);
            }
            else
            {
                intravenous.SetActive(false);
            }
        }
        else
        {
            intravenous.SetActive(false);
        }
        //Close Combat/Fire
        if (typeFilter == 0 || typeFilter == 2 || typeFilter == 5)
        {
            if (hero.spCloseCombat >= 5 && hero.spFire >= 5)
            {
                firePit.SetActive(true);
            }
            else
            {
                firePit.SetActive(false);
            }
        }
        else
        {
            firePit.SetActive(false);
        }
        //Close Combat/Water
        if (typeFilter == 0 || typeFilter == 2 || typeFilter == 6)
        {
            if (hero.spCloseCombat >= 5 && hero.spWater >= 5)
            {
                sinkhole.SetActive(true);
            }
            else
            {
                sinkhole.SetActive(false);
            }
        }
        else
        {
            sinkhole.SetActive(false);
        }
        //Close Combat/Healing
        if (typeFilter == 0 || typeFilter == 2 || typeFilter == 9)
        {
            if (hero.spCloseCombat >= 5 && hero.spHealing >= 5)
            {
                dodgeABullet.SetActive(true);
            }
            else
            {
                dodgeABullet.SetActive(false);
            }
        }
        else
        {
            dodgeABullet.SetActive(false);
        }
        //Close Combat/Dark Magic
        if (typeFilter == 0 || typeFilter == 2 || typeFilter == 8)
        {
            if (hero.spCloseCombat >= 5 && hero.spDarkMagic >= 5)
            {
                gangrenous.SetActive(true);
            }
            else
            {
                gangrenous.SetActive(false);
            }
        }
        else
        {
            gangrenous.SetActive(false);
        }
        //Close Combat/Charisma
        if (typeFilter == 0 || typeFilter == 2 || typeFilter == 11)
        {
            if (hero.spCloseCombat >= 5 && hero.spCharisma >= 5)
            {
                hitMeAlready.SetActive(true);
            }
            else
            {
                hitMeAlready.SetActive(false);
            }
        }
        else
        {
            hitMeAlready.SetActive(false);
        }

        //Marksmanship/Alchemy
        if (typeFilter == 0 || typeFilter == 3 || typeFilter == 4)
        {
            // The marksmanship pairs follow. Each one answers to filter 0, 3 or its partner
            // skill's code.
            if (hero.spMarksmanship >= 5 && hero.spAlchemy >= 5)
            {
                tranquilizerDart.SetActive(true);
            }
            else
            {
                tranquilizerDart.SetActive(false);
            }
        }
        else
        {
            tranquilizerDart.SetActive(false);
        }
        //Marksmanship/Fire
        if (typeFilter == 0 || typeFilter == 3 || typeFilter == 5)
        {
            if (hero.spMarksmanship >= 5 && hero.spFire >= 5)
            {
                flameThrower.SetActive(true);
            }
            else
            {
                flameThrower.SetActive(false);
            }
        }
        else
        {
            flameThrower.SetActive(false);
        }
        //Marksmanship/Water
        if (typeFilter == 0 || typeFilter == 3 || typeFilter == 6)
        {
            if (hero.spMarksmanship >= 5 && hero.spWater >= 5)
            {
                waterCannon.SetActive(true);
            }
            else
            {
                waterCannon.SetActive(false);
            }
        }
        else
        {
            waterCannon.SetActive(false);
        }
        //Marksmanship/Healing
        if (typeFilter == 0 || typeFilter == 3 || typeFilter == 9)
        {
            if (hero.spMarksmanship >= 5 && hero.spHealing >= 5)
            {
                variablePayload.SetActive(true);
            }
            else
            {
                variablePayload.SetActive(false);
            }
        }
        else
        {
            variablePayload.SetActive(false);
        }
        //Marksmanship/Dark Magic
        if (typeFilter == 0 || typeFilter == 3 || typeFilter == 8)
        {
            if (hero.spMarksmanship >= 5 && hero.spDarkMagic >= 5)
            {
                boomStick.SetActive(true);
            }
            else
            {
                boomStick.SetActive(false);
            }
        }
        else
        {
            boomStick.SetActive(false);
        }
        //Marksmanship/Charisma
        if (typeFilter == 0 || typeFilter == 3 || typeFilter == 11)
        {
            if (hero.spMarksmanship >= 5 && hero.spCharisma >= 5)
            {
                calledShot.SetActive(true);
            }
            else
            {
                calledShot.SetActive(false);
            }
        }
        else
        {
            calledShot.SetActive(false);
        }

        //Alchemy/Fire
        if (typeFilter == 0 || typeFilter == 4 || typeFilter == 5)
        {
            // The alchemy pairs follow. Each one answers to filter 0, 4 or its partner skill's
            // code.
            if (hero.spAlchemy >= 5 && hero.spFire >= 5)
            {
                fireTonic.SetActive(true);
            }
            else
            {
                fireTonic.SetActive(false);
            }
        }
        else
        {
            fireTonic.SetActive(false);
        }
        //Alchemy/Water
        if (typeFilter == 0 || typeFilter == 4 || typeFilter == 6)
        {
            if (hero.spAlchemy >= 5 && hero.spWater >= 5)
            {
                energyDrink.SetActive(true);
            }
            else
            {
                energyDrink.SetActive(false);
            }
        }
        else
        {
            energyDrink.SetActive(false);
        }
        //Alchemy/Healing
        if (typeFilter == 0 || typeFilter == 4 || typeFilter == 9)
        {
            if (hero.spAlchemy >= 5 && hero.spHealing >= 5)
            {
                healingTonic.SetActive(true);
            }
            else
            {
                healingTonic.SetActive(false);
            }
        }
        else
        {
            healingTonic.SetActive(false);
        }
        //Alchemy/Dark Magic
        if (typeFilter == 0 || typeFilter == 4 || typeFilter == 8)
        {
            if (hero.spAlchemy >= 5 && hero.spDarkMagic >= 5)
            {
                infectedMinions.SetActive(true);
            }
            else
            {
                infectedMinions.SetActive(false);
            }
        }
        else
        {
            infectedMinions.SetActive(false);
        }
        //Alchemy/Charisma
        if (typeFilter == 0 || typeFilter == 4 || typeFilter == 11)
        {
            if (hero.spAlchemy >= 5 && hero.spCharisma >= 5)
            {
                drinkIt.SetActive(true);
            }
            else
            {
                drinkIt.SetActive(false);
            }
        }
        else
        {
            drinkIt.SetActive(false);
        }

        //Fire/Water
        if (typeFilter == 0 || typeFilter == 5 || typeFilter == 6)
        {
            // The fire pairs follow. With spFire 6 and spWater 5, steamBlast shows under filter 0,
            // 5 or 6.
            if (hero.spFire >= 5 && hero.spWater >= 5)
            {
                steamBlast.SetActive(true);
            }
            else
            {
                steamBlast.SetActive(false);
            }
        }
        else
        {
            steamBlast.SetActive(false);
        }
        //Fire/Healing
        if (typeFilter == 0 || typeFilter == 5 || typeFilter == 9)
        {
            if (hero.spFire >= 5 && hero.spHealing >= 5)
            {
                purgingFlames.SetActive(true);
            }
            else
            {
                purgingFlames.SetActive(false);
            }
        }
        else
        {
            purgingFlames.SetActive(false);
        }
        //Fire/Dark Magic
        if (typeFilter == 0 || typeFilter == 5 || typeFilter == 8)
        {
            if (hero.spFire >= 5 && hero.spDarkMagic >= 5)
            {
                minionsAblaze.SetActive(true);
            }
            else
            {
                minionsAblaze.SetActive(false);
            }
        }
        else
        {
            minionsAblaze.SetActive(false);
        }
        //Fire/Charisma
        if (typeFilter == 0 || typeFilter == 5 || typeFilter == 11)
        {
            if (hero.spFire >= 5 && hero.spCharisma >= 5)
            {
                feelTheBurn.SetActive(true);
            }
            else
            {
                feelTheBurn.SetActive(false);
            }
        }
        else
        {
            feelTheBurn.SetActive(false);
        }

        //Water/Healing
        if (typeFilter == 0 || typeFilter == 6 || typeFilter == 9)
        {
            // The water pairs follow. Each one answers to filter 0, 6 or its partner skill's code.
            if (hero.spWater >= 5 && hero.spHealing >= 5)
            {
                springOfLife.SetActive(true);
            }
            else
            {
                springOfLife.SetActive(false);
            }
        }
        else
        {
            springOfLife.SetActive(false);
        }
        //Water/Dark Magic
        if (typeFilter == 0 || typeFilter == 6 || typeFilter == 8)
        {
            if (hero.spWater >= 5 && hero.spDarkMagic >= 5)
            {
                darkWater.SetActive(true);
            }
            else
            {
                darkWater.SetActive(false);
            }
        }
        else
        {
            darkWater.SetActive(false);
        }
        //Water/Charisma
        if (typeFilter == 0 || typeFilter == 6 || typeFilter == 11)
        {
            if (hero.spWater >= 5 && hero.spCharisma >= 5)
            {
                allWashedUp.SetActive(true);
            }
            else
            {
                allWashedUp.SetActive(false);
            }
        }
        else
        {
            allWashedUp.SetActive(false);
        }

        //Healing/Dark Magic
        if (typeFilter == 0 || typeFilter == 9 || typeFilter == 8)
        {
            // The healing pairs follow. Each one answers to filter 0, 9 or its partner skill's
            // code.
            if (hero.spHealing >= 5 && hero.spDarkMagic >= 5)
            {
                lifeAfterDeath.SetActive(true);
            }
            else
            {
                lifeAfterDeath.SetActive(false);
            }
        }
        else
        {
            lifeAfterDeath.SetActive(false);
        }
        //Healing/Charisma
        if (typeFilter == 0 || typeFilter == 9 || typeFilter == 11)
        {
            if (hero.spHealing >= 5 && hero.spCharisma >= 5)
            {
                theDrIsIn.SetActive(true);
            }
            else
            {
                theDrIsIn.SetActive(false);
            }
        }
        else
        {
            theDrIsIn.SetActive(false);
        }

        //Dark Magic/Charisma
        if (typeFilter == 0 || typeFilter == 8 || typeFilter == 11)
        {
            // This is the last pair, which completes one entry for every two-skill combination
            // among the ten paired skills.
            if (hero.spDarkMagic >= 5 && hero.spCharisma >= 5)
            {
                badToTheBone.SetActive(true);
            }
            else
            {
                badToTheBone.SetActive(false);
            }
        }
        else
        {
            badToTheBone.SetActive(false);
        }

        // rangerFinder is set after all filtering, so it is active after every call whatever
        // typeFilter is.
        rangerFinder.SetActive(true);
    }

    /// <summary>
    /// Fills the detail pane for one spell id. It shows the icon, name, skills, type and
    /// description, and then shows each stat row only when its computed value is above zero. The
    /// stats come from the Spell object's own Calculate and Get methods, so this method only
    /// formats and displays them.
    /// </summary>
    public void ShowSpellInfo(int spellTypeID)
    {
        // Every row is hidden first, so only the rows that apply to this spell become visible
        // again.
        Clear();
        // The id is stored before the lookup. If Spell.Get returns null, the pane stays cleared,
        // but currentSpell still holds this id.
        currentSpell = spellTypeID;

        Spell spell = Spell.Get(spellTypeID);

        if (spell == null)
        {
            return;
        }

        spellIcon.gameObject.SetActive(true);
        // The icon is copied from the Image component on the object that
        // SpellTypes.current.GetSpellEffect returns for this id, so that object is expected to
        // carry an Image.
        spellIcon.sprite = SpellTypes.current.GetSpellEffect(spellTypeID).GetComponent<Image>().sprite;

        spellName.text = spell.name;

        // The skills line is whatever string spell.SpellSkills() builds.
        spellSkill.text = spell.SpellSkills();

        typeLabel.gameObject.SetActive(true);
        typeText.gameObject.SetActive(true);
        // The type row is shown for every found spell. Its text becomes Magic when isMagic is set,
        // and Physical when only isPhysical is set.
        if (spell.isMagic)
        {
            typeText.text = "Magic";
        }
        else if (spell.isPhysical)
        {
            typeText.text = "Physical";
        }

        // The damage row has three cases. Positive damage shows the amount. Positive damage with a
        // positive duration becomes a per-second rate, so damage 12 with duration 4 reads "12/s
        // for 4s". Zero damage with a positive duration shows the duration alone.
        float damage = spell.CalculateDamage();

        if (damage > 0)
        {
            damageLabel.gameObject.SetActive(true);
            damageText.gameObject.SetActive(true);
            if (spell.isMagic)
            {
                damageLabel.text = "Damage\n(Magic)";
            }
            else if (spell.isPhysical)
            {
                damageLabel.text = "Damage\n(Physical)";
            }
            damageText.text = damage.ToString();

            // A positive duration turns the plain damage figure into a rate over that duration.
            if (spell.CalculateSpellDuration() > 0)
            {
                damageText.text = damageText.text + "/s for " + spell.CalculateSpellDuration().ToString() + "s";
            }
        }
        else if (spell.CalculateSpellDuration() > 0)
        {
            // The damage row is reused to show only a duration when the spell deals no direct
            // damage. For example, a duration of 8 reads "8s" under a Duration label.
            damageLabel.gameObject.SetActive(true);
            damageText.gameObject.SetActive(true);
            if (spell.isMagic)
            {
                damageLabel.text = "Duration\n(Magic)";
            }
            else if (spell.isPhysical)
            {
                damageLabel.text = "Duration\n(Physical)";
            }
            damageText.text = spell.CalculateSpellDuration().ToString() + "s";
        }

        // The damage-over-time row uses its own flags, dotMagic and dotPhysical, for the label.
        // Its text joins the rate with CalculateDoTDuration, so DoT 3 over 5 seconds reads "3/s
        // for 5s".
        float DoT = spell.CalculateDoT();

        if (DoT > 0)
        {
            dotLabel.gameObject.SetActive(true);
            dotText.gameObject.SetActive(true);
            if (spell.dotMagic)
            {
                dotLabel.text = "DoT\n(Magic)";
            }
            else if (spell.dotPhysical)
            {
                dotLabel.text = "DoT\n(Physical)";
            }
            dotText.text = DoT.ToString() + "/s for " + spell.CalculateDoTDuration().ToString() + "s";
        }

        // The healing row is shown only for a positive heal amount, with the label chosen from the
        // spell's isMagic or isPhysical flag.
        float healing = spell.CalculateHeal();

        if (healing > 0)
        {
            healingLabel.gameObject.SetActive(true);
            healingText.gameObject.SetActive(true);
            if (spell.isMagic)
            {
                healingLabel.text = "Heal\n(Magic)";
            }
            else if (spell.isPhysical)
            {
                healingLabel.text = "Heal\n(Physical)";
            }
            healingText.text = healing.ToString();
        }

        // The cooldown row is shown only when GetMaxCooldown returns more than zero.
        float cooldown = spell.GetMaxCooldown();

        if (cooldown > 0)
        {
            cooldownLabel.gameObject.SetActive(true);
            cooldownText.gameObject.SetActive(true);
            if (spell.isWeaponSkill && cooldown == 0)
            {
                cooldownText.text = "From Weapon\n(Not Equipped)";
            }
            else
            {
                // The float is widened to double and rounded to two places, so 2.456 prints as
                // "2.46s". Rounding also removes the long tails that float-to-double widening can
                // add, as with 0.1f.
                cooldownText.text = Math.Round(cooldown, 2).ToString () + "s";
            }
        }

        // Range is shown in metres, only when positive. A range of 15 reads "15m".
        if (spell.range > 0)
        {
            rangeLabel.gameObject.SetActive(true);
            rangeText.gameObject.SetActive(true);
            rangeText.text = spell.range.ToString() + "m";
        }

        // The description is made visible for every found spell, even when its text is empty.
        description.gameObject.SetActive(true);
        description.text = spell.description;
    }

    /// <summary>
    /// Commits the spell currently shown in the detail pane, by passing currentSpell to Select.
    /// </summary>
    public void SelectFromInfo()
    {
        Debug.Log("SpellChooseUIScript->SelectFromInfo: currentSpell is: " + currentSpell.ToString());
        Select(currentSpell);
    }

    /// <summary>
    /// Assigns the spell id to the slot in spellButtonID through
    /// SpellBarAssignmentUIScript.current, and then toggles the chooser panel through UI. The
    /// assignment runs first, so it is done before the panel changes state.
    /// </summary>
    public void Select(int spellTypeID)
    {
        Debug.Log("SpellChooseUIScript->Select: Spellbutton" + spellButtonID.ToString() + " new spell is: " + spellTypeID.ToString());
        SpellBarAssignmentUIScript.current.SelectSpell(spellButtonID, spellTypeID);
        UI.current.ToggleSpellChooserPanel();
    }

    /// <summary>
    /// Resets the detail pane. It empties the texts and hides each label and value object, but it
    /// leaves the spell-list entries alone. The description object is not hidden; only its text is
    /// emptied, so it stays as a blank area until ShowSpellInfo fills it again.
    /// </summary>
    private void Clear()
    {
        spellName.text = "";

        spellSkill.text = "";

        // The icon is hidden rather than having its sprite removed, so the next ShowSpellInfo only
        // needs to swap the sprite and show it again.
        spellIcon.gameObject.SetActive(false);

        typeLabel.gameObject.SetActive(false);

        typeText.text = "";
        typeText.gameObject.SetActive(false);

        damageLabel.gameObject.SetActive(false);

        damageText.text = "";
        damageText.gameObject.SetActive(false);

        healingLabel.gameObject.SetActive(false);

        healingText.text = "";
        healingText.gameObject.SetActive(false);

        dotLabel.gameObject.SetActive(false);

        dotText.text = "";
        dotText.gameObject.SetActive(false);

        // The hot rows are hidden here along with the rest, so they start every refresh of the
        // pane hidden.
        hotLabel.gameObject.SetActive(false);

        hotText.text = "";
        hotText.gameObject.SetActive(false);

        cooldownLabel.gameObject.SetActive(false);

        cooldownText.text = "";
        cooldownText.gameObject.SetActive(false);

        rangeLabel.gameObject.SetActive(false);

        rangeText.text = "";
        rangeText.gameObject.SetActive(false);

        description.text = "";
    }
}
