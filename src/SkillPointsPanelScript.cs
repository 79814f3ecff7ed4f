/*
 * Drives the skill-point screen. Load copies the hero's points into one selector per skill and
 * UpdateView recomputes the total and toggles the 45 two-skill synergy entries. The Show*Info
 * methods fill a summary text and, at milestone point counts, a detail panel through ShowInfo.
 * Clear must run before ShowInfo because ShowInfo only switches fields on. Apply sends every
 * skill's points as one JSON command, while Update reloads whenever the hero's reset flag is
 * raised.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;

public class SkillPointsPanelScript : MonoBehaviour
{
	/// <summary>
	/// Singleton reference set in Awake; if more than one instance wakes, the last one to run Awake
	/// is the one kept here.
	/// </summary>
	public static SkillPointsPanelScript current;
	
	// Skill Spells
	public SkillPointsSelectScript sword;
	/// <summary>
	/// Each skill pairs a SkillPointsSelectScript, whose pointsInSkill is the value this class
	/// reads and writes, with a GameObject panel that can be toggled through ShowHide.
	/// </summary>
	public GameObject swordPointsPanel;
	public SkillPointsSelectScript shield;
	public GameObject shieldPointsPanel;
	public SkillPointsSelectScript closeCombat;
	public GameObject closeCombatPointsPanel;
	public SkillPointsSelectScript marksmanship;
	public GameObject marksmanshipPointsPanel;
	public SkillPointsSelectScript alchemy;
	public GameObject alchemyPointsPanel;
	public SkillPointsSelectScript fire;
	public GameObject firePointsPanel;
	public SkillPointsSelectScript water;
	public GameObject waterPointsPanel;
	/// <summary>
	/// Lightning has no panel field and takes part in no synergy check, but its points are still
	/// counted in the total and included in the server command.
	/// </summary>
	public SkillPointsSelectScript lightning;
	public SkillPointsSelectScript darkMagic;
	public GameObject darkMagicPointPanel;
	public SkillPointsSelectScript healing;
	public GameObject healingPointsPanel;
	public SkillPointsSelectScript fortitude;
	public GameObject fortitudePointsPanel;
	public SkillPointsSelectScript endurance;
	public GameObject endurancePointsPanel;
	public SkillPointsSelectScript stealth;
	public GameObject stealthPointsPanel;
	public SkillPointsSelectScript charisma;
	public GameObject charismaPointsPanel;
	/// <summary>
	/// The 45 GameObjects from here down are synergy entries, one for every pair of the ten skills
	/// tested in UpdateSynergySpells; each is visible only while both skills in its pair have at
	/// least 5 points.
	/// </summary>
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
	
	// Skill Point Controls
	public Sprite skillPointActive;
	public Sprite skillPointInactive;
	/// <summary>
	/// Reset to normalizedPosition (0, 1), which in a Unity ScrollRect is the top-left, each time
	/// the panel is opened or reloaded.
	/// </summary>
	public ScrollRect skillPointsScrollRect;

	// Skill Point Attributes
	public Text spUsed;

	// Skill Point Info

	public Text spellName;
	public Text spellSkill;
	public Image spellIcon;
	public Text typeLabel;
	public Text typeText;
	/// <summary>
	/// Each label/text pair in this block is hidden and blanked by Clear and turned back on by
	/// ShowInfo only when the selected spell's value for it is positive.
	/// </summary>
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
	/// Sum of all fourteen selectors' points, recomputed by CalculateUsedPoints and copied into
	/// every selector.
	/// </summary>
	public int totalPointsUsed;
	/// <summary>
	/// Receives the multi-line per-skill summary built by the Show*Info methods; each call replaces
	/// the whole text.
	/// </summary>
	public Text allSpellsText;
	/// <summary>
	/// Spell ID last passed to ShowInfo; a value of 0 or less means nothing is selected, and Clear
	/// does not reset it.
	/// </summary>
	public int currentSpell;
	/// <summary>
	/// Given UI focus on every enable so a gamepad user starts with a selected control.
	/// </summary>
	public Button selectOnStartButton;

	/// <summary>
	/// Set by callers before opening the panel and reset to false in OnDisable, so it affects only
	/// a single open/close cycle.
	/// </summary>
	public bool openedFromCharacterScreen;

	/// <summary>
	/// Per-point fractions turned into percentages as fraction × points × 100; for example
	/// endurance 8 gives 0.0125 × 8 × 100 = 10%, and _hpPerFortitude is also the factor used in
	/// most skills' bonus line.
	/// </summary>
	public const float _hpPerFortitude = 0.01f;
	public const float _cooldownReductionPerEndurance = 0.0125f;
	public const float _dodgePerStealth = 0.005f;

	// Controller Close button
	public Image controllerCloseImage;

	/// <summary>
	/// Publishes this instance through current so other scripts can reach the panel without a scene
	/// lookup.
	/// </summary>
	void Awake() {
		current = this;
	}

	void OnEnable() {
		// Turns off the Player action map while the panel is open so gameplay input does not fire
		// behind the menu.
		UI.current.controls.Player.Disable();
		selectOnStartButton.Select();
		// Only loads when the hero has a GameObject; otherwise the selectors keep whatever values
		// they held before and a message is logged.
		if (Hero.current.gameObject != null) {
			skillPointsScrollRect.normalizedPosition = new Vector2(0, 1);
			Load();
		}
		else {
			Debug.Log("LoadSkillPoints->Start: Unable to assign skill points");
		}
	}

	/// <summary>
	/// Re-enables player controls only when the panel was not opened from the character screen,
	/// then clears the flag for the next opening.
	/// </summary>
	void OnDisable() {
		if (!openedFromCharacterScreen) {
			UI.current.controls.Player.Enable();
		}
		openedFromCharacterScreen = false;
	}

	void Start() {

	}

	/// <summary>
	/// Toggles on activeInHierarchy, not activeSelf, so a panel whose parent is inactive is always
	/// set active rather than toggled off.
	/// </summary>
	public void ShowHide(GameObject panel) {
		Debug.Log("SkillPointsPanelScript->ShowHide");
		if (panel.activeInHierarchy) {
			panel.SetActive(false);
		}
		else {
			panel.SetActive(true);
		}
	}

	/// <summary>
	/// Copies each skill's points from Hero.current into its selector and calls UpdateButtons right
	/// after each assignment so that selector redraws from the new value. The totals and synergies
	/// are rebuilt only once, after every selector is set.
	/// </summary>
	public void Load() {
		sword.pointsInSkill = Hero.current.spSword;
		sword.UpdateButtons();
		shield.pointsInSkill = Hero.current.spShield;
		shield.UpdateButtons();
		closeCombat.pointsInSkill = Hero.current.spCloseCombat;
		closeCombat.UpdateButtons();
		marksmanship.pointsInSkill = Hero.current.spMarksmanship;
		marksmanship.UpdateButtons();
		alchemy.pointsInSkill = Hero.current.spAlchemy;
		alchemy.UpdateButtons();
		fire.pointsInSkill = Hero.current.spFire;
		fire.UpdateButtons();
		water.pointsInSkill = Hero.current.spWater;
		water.UpdateButtons();
		lightning.pointsInSkill = Hero.current.spLightning;
		lightning.UpdateButtons();
		darkMagic.pointsInSkill = Hero.current.spDarkMagic;
		darkMagic.UpdateButtons();
		healing.pointsInSkill = Hero.current.spHealing;
		healing.UpdateButtons();
		fortitude.pointsInSkill = Hero.current.spFortitude;
		fortitude.UpdateButtons();
		endurance.pointsInSkill = Hero.current.spEndurance;
		endurance.UpdateButtons();
		stealth.pointsInSkill = Hero.current.spStealth;
		stealth.UpdateButtons();
		charisma.pointsInSkill = Hero.current.spCharisma;
		charisma.UpdateButtons();
		// Runs after all selectors are filled, because the total and the synergy checks read every
		// skill at once.
		UpdateView();

		skillPointsScrollRect.normalizedPosition = new Vector2(0, 1);
	}

	/// <summary>
	/// Recomputes the used-point total before toggling synergies; call it whenever any selector's
	/// pointsInSkill changes.
	/// </summary>
	public void UpdateView() {
		CalculateUsedPoints();
		UpdateSynergySpells();
	}

	/// <summary>
	/// Each check uses the threshold of 5 on both skills and sets the object explicitly both ways,
	/// so lowering points hides an entry as reliably as raising them shows it. Example: sword 5 and
	/// fire 4 hides slashAndBurn, and raising fire to 5 shows it.
	/// </summary>
	void UpdateSynergySpells() {
		// Level 5
		if (sword.pointsInSkill >= 5 && shield.pointsInSkill >= 5) challenge.SetActive(true);
		else challenge.SetActive(false);

		if (sword.pointsInSkill >= 5 && closeCombat.pointsInSkill >= 5) dualThreat.SetActive(true);
		else dualThreat.SetActive(false);
		
		if (sword.pointsInSkill >= 5 && marksmanship.pointsInSkill >= 5) raidersShot.SetActive(true);
		else raidersShot.SetActive(false);
		
		if (sword.pointsInSkill >= 5 && alchemy.pointsInSkill >= 5) poisonedBlade.SetActive(true);
		else poisonedBlade.SetActive(false);
		
		if (sword.pointsInSkill >= 5 && fire.pointsInSkill >= 5) slashAndBurn.SetActive(true);
		else slashAndBurn.SetActive(false);
		
		if (sword.pointsInSkill >= 5 && water.pointsInSkill >= 5) drowningBlade.SetActive(true);
		else drowningBlade.SetActive(false);
		
		if (sword.pointsInSkill >= 5 && healing.pointsInSkill >= 5) slashOfLight.SetActive(true);
		else slashOfLight.SetActive(false);
		
		if (sword.pointsInSkill >= 5 && darkMagic.pointsInSkill >= 5) scythe.SetActive(true);
		else scythe.SetActive(false);
		
		if (sword.pointsInSkill >= 5 && charisma.pointsInSkill >= 5) thrillingHeroics.SetActive(true);
		else thrillingHeroics.SetActive(false);
		
		if (shield.pointsInSkill >= 5 && closeCombat.pointsInSkill >= 5) swiftRetribution.SetActive(true);
		else swiftRetribution.SetActive(false);

		if (shield.pointsInSkill >= 5 && marksmanship.pointsInSkill >= 5) shieldLaunch.SetActive(true);
		else shieldLaunch.SetActive(false);

		if (shield.pointsInSkill >= 5 && alchemy.pointsInSkill >= 5) infectedShield.SetActive(true);
		else infectedShield.SetActive(false);

		if (shield.pointsInSkill >= 5 && fire.pointsInSkill >= 5) heatShield.SetActive(true);
		else heatShield.SetActive(false);
		
		if (shield.pointsInSkill >= 5 && water.pointsInSkill >= 5) waterProof.SetActive(true);
		else waterProof.SetActive(false);
		
		if (shield.pointsInSkill >= 5 && charisma.pointsInSkill >= 5) imInvincible.SetActive(true);
		else imInvincible.SetActive(false);
		
		if (shield.pointsInSkill >= 5 && healing.pointsInSkill >= 5) shieldOfLight.SetActive(true);
		else shieldOfLight.SetActive(false);
		
		if (shield.pointsInSkill >= 5 && darkMagic.pointsInSkill >= 5) revenge.SetActive(true);
		else revenge.SetActive(false);
		
		if (closeCombat.pointsInSkill >= 5 && marksmanship.pointsInSkill >= 5) grapplingHook.SetActive(true);
		else grapplingHook.SetActive(false);

		if (closeCombat.pointsInSkill >= 5 && alchemy.pointsInSkill >= 5) intravenous.SetActive(true);
		else intravenous.SetActive(false);
		
		if (closeCombat.pointsInSkill >= 5 && fire.pointsInSkill >= 5) firePit.SetActive(true);
		else firePit.SetActive(false);
		
		if (closeCombat.pointsInSkill >= 5 && water.pointsInSkill >= 5) sinkhole.SetActive(true);
		else sinkhole.SetActive(false);
		
		if (closeCombat.pointsInSkill >= 5 && healing.pointsInSkill >= 5) dodgeABullet.SetActive(true);
		else dodgeABullet.SetActive(false);
		
		if (closeCombat.pointsInSkill >= 5 && darkMagic.pointsInSkill >= 5) gangrenous.SetActive(true);
		else gangrenous.SetActive(false);
		
		if (closeCombat.pointsInSkill >= 5 && charisma.pointsInSkill >= 5) hitMeAlready.SetActive(true);
		else hitMeAlready.SetActive(false);

		if (marksmanship.pointsInSkill >= 5 && alchemy.pointsInSkill >= 5) tranquilizerDart.SetActive(true);
		else tranquilizerDart.SetActive(false);
		
		if (marksmanship.pointsInSkill >= 5 && fire.pointsInSkill >= 5) flameThrower.SetActive(true);
		else flameThrower.SetActive(false);
		
		if (marksmanship.pointsInSkill >= 5 && water.pointsInSkill >= 5) waterCannon.SetActive(true);
		else waterCannon.SetActive(false);

		if (marksmanship.pointsInSkill >= 5 && healing.pointsInSkill >= 5) variablePayload.SetActive(true);
		else variablePayload.SetActive(false);

		if (marksmanship.pointsInSkill >= 5 && darkMagic.pointsInSkill >= 5) boomStick.SetActive(true);
		else boomStick.SetActive(false);

		if (marksmanship.pointsInSkill >= 5 && charisma.pointsInSkill >= 5) calledShot.SetActive(true);
		else calledShot.SetActive(false);

		if (alchemy.pointsInSkill >= 5 && fire.pointsInSkill >= 5) fireTonic.SetActive(true);
		else fireTonic.SetActive(false);
		
		if (alchemy.pointsInSkill >= 5 && water.pointsInSkill >= 5) energyDrink.SetActive(true);
		else energyDrink.SetActive(false);

		if (alchemy.pointsInSkill >= 5 && healing.pointsInSkill >= 5) healingTonic.SetActive(true);
		else healingTonic.SetActive(false);
		
		if (alchemy.pointsInSkill >= 5 && darkMagic.pointsInSkill >= 5) infectedMinions.SetActive(true);
		else infectedMinions.SetActive(false);
		
		if (alchemy.pointsInSkill >= 5 && charisma.pointsInSkill >= 5) drinkIt.SetActive(true);
		else drinkIt.SetActive(false);

		if (fire.pointsInSkill >= 5 && water.pointsInSkill >= 5) steamBlast.SetActive(true);
		else steamBlast.SetActive(false);
		
		if (fire.pointsInSkill >= 5 && healing.pointsInSkill >= 5) purgingFlames.SetActive(true);
		else purgingFlames.SetActive(false);
		
		if (fire.pointsInSkill >= 5 && darkMagic.pointsInSkill >= 5) minionsAblaze.SetActive(true);
		else minionsAblaze.SetActive(false);
		
		if (fire.pointsInSkill >= 5 && charisma.pointsInSkill >= 5) feelTheBurn.SetActive(true);
		else feelTheBurn.SetActive(false);
		
		if (water.pointsInSkill >= 5 && healing.pointsInSkill >= 5) springOfLife.SetActive(true);
		else springOfLife.SetActive(false);
		
		if (water.pointsInSkill >= 5 && darkMagic.pointsInSkill >= 5) darkWater.SetActive(true);
		else darkWater.SetActive(false);
		
		if (water.pointsInSkill >= 5 && charisma.pointsInSkill >= 5) allWashedUp.SetActive(true);
		else allWashedUp.SetActive(false);
		
		if (healing.pointsInSkill >= 5 && darkMagic.pointsInSkill >= 5) lifeAfterDeath.SetActive(true);
		else lifeAfterDeath.SetActive(false);
		
		if (healing.pointsInSkill >= 5 && charisma.pointsInSkill >= 5) theDrIsIn.SetActive(true);
		else theDrIsIn.SetActive(false);

		if (darkMagic.pointsInSkill >= 5 && charisma.pointsInSkill >= 5) badToTheBone.SetActive(true);
		else badToTheBone.SetActive(false);
	}

	/// <summary>
	/// Sums the fourteen selectors, writes the "used / max" label and pushes the same total into
	/// every selector so each one holds the shared figure.
	/// </summary>
	void CalculateUsedPoints() {
		totalPointsUsed = sword.pointsInSkill +
							shield.pointsInSkill +
							closeCombat.pointsInSkill +
							marksmanship.pointsInSkill +
							alchemy.pointsInSkill +
							fire.pointsInSkill +
							water.pointsInSkill +
							healing.pointsInSkill +
							lightning.pointsInSkill +
							darkMagic.pointsInSkill +
							fortitude.pointsInSkill +
							endurance.pointsInSkill +
							stealth.pointsInSkill +
							charisma.pointsInSkill;
		// Example: 12 points spent with a maximum of 30 shows "Skill Points Used 12 / 30"; the
		// maximum is asked of the hero on every recompute.
		spUsed.text = "Skill Points Used " + totalPointsUsed + " / " + Hero.current.MaxAvailableSkillPoints();

		// Every selector gets the total, including lightning and the stat skills, so none is left
		// with a stale value.
		sword.totalPointsUsed = totalPointsUsed;
		shield.totalPointsUsed = totalPointsUsed;
		closeCombat.totalPointsUsed = totalPointsUsed;
		marksmanship.totalPointsUsed = totalPointsUsed;
		alchemy.totalPointsUsed = totalPointsUsed;
		fire.totalPointsUsed = totalPointsUsed;
		water.totalPointsUsed = totalPointsUsed;
		lightning.totalPointsUsed = totalPointsUsed;
		darkMagic.totalPointsUsed = totalPointsUsed;
		healing.totalPointsUsed = totalPointsUsed;
		fortitude.totalPointsUsed = totalPointsUsed;
		endurance.totalPointsUsed = totalPointsUsed;
		stealth.totalPointsUsed = totalPointsUsed;
		charisma.totalPointsUsed = totalPointsUsed;
	}

	/// <summary>
	/// Polls the hero's reset flag every frame. When it is set, the panel reloads all points,
	/// lowers the flag so the reload happens once, then redraws the selected spell from the new
	/// values.
	/// </summary>
	void Update() {
		if (Hero.current.spReset) {
			Load();
			Hero.current.spReset = false;
			UpdateCurrentInfo();
		}
			
		// Runs every frame, so plugging in or removing a gamepad updates the close hint without
		// reopening the panel.
		ShowHideCloseControllerIcon();
	}

	/// <summary>
	/// Shows the close-button hint whenever at least one gamepad is connected and picks the
	/// PlayStation or Xbox sprite from UI.current.isDSController; with no gamepad the hint is
	/// hidden.
	/// </summary>
	void ShowHideCloseControllerIcon() {
		if (Gamepad.all.Count > 0) {
			controllerCloseImage.gameObject.SetActive(true);
			if (UI.current.isDSController) {
				controllerCloseImage.sprite = UI.current.psOSprite;
			}
			else {
				controllerCloseImage.sprite = UI.current.xboxBSprite;
			}
		}
		else {
			controllerCloseImage.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Fills the detail panel for one spell ID and records it in currentSpell. Every field block is
	/// switched on only when its value is positive and is never switched off here, so callers run
	/// Clear first.
	/// </summary>
	public void ShowInfo(int spellTypeID) {
		currentSpell = spellTypeID;
		Spell spell = Spell.Get(spellTypeID);

		spellIcon.gameObject.SetActive(true);
		// The icon sprite is read from the Image component on the spell's effect object returned
		// by SpellTypes.
		spellIcon.sprite = SpellTypes.current.GetSpellEffect(spellTypeID).GetComponent<Image>().sprite;

		spellName.text = spell.name;
		spellSkill.text = spell.SpellSkills();
		
		typeLabel.gameObject.SetActive(true);
		typeText.gameObject.SetActive(true);

		// If a spell is neither magic nor physical, typeText stays as Clear left it, which is
		// empty.
		if (spell.isMagic) {
			typeText.text = "Magic";
		}
		else if (spell.isPhysical) {
			typeText.text = "Physical";
		}

		// Damage text gains a per-second form when the spell has a duration; for example, damage
		// 12 with duration 3 reads "12/s for 3s".
		float damage = spell.CalculateDamage();
		if (damage > 0) {
			damageLabel.gameObject.SetActive(true);
			damageText.gameObject.SetActive(true);
			if (spell.isMagic) {
				damageLabel.text = "Damage\n(Magic)";
			}
			else if (spell.isPhysical) {
				damageLabel.text = "Damage\n(Physical)";
			}
			damageText.text = damage.ToString();
			if (spell.CalculateSpellDuration() > 0) {
				damageText.text += "/s for " + spell.CalculateSpellDuration() + "s";
			}
		}

		// DoT label follows the spell's own dotMagic/dotPhysical flags rather than isMagic, so a
		// physical spell can still show a magic DoT.
		float dot = spell.CalculateDoT();
		if (dot > 0) {
			dotLabel.gameObject.SetActive(true);
			dotText.gameObject.SetActive(true);
			if (spell.dotMagic) {
				dotLabel.text = "DoT\n(Magic)";
			}
			else if (spell.dotPhysical) {
				dotLabel.text = "DoT\n(Physical)";
			}
			// Always in the per-second form; for example, DoT 4 over 6 seconds shows "4/s for 6s".
			dotText.text = dot + "/s for " + spell.CalculateDoTDuration() + "s";
		}

		float heal = spell.CalculateHeal();
		if (heal > 0) {
			healingLabel.gameObject.SetActive(true);
			healingText.gameObject.SetActive(true);
			if (spell.isMagic) {
				healingLabel.text = "Heal\n(Magic)";
			}
			else if (spell.isPhysical) {
				healingLabel.text = "Heal\n(Physical)";
			}
			healingText.text = heal.ToString();
		}

		float hot = spell.CalculateHoT();
		if (hot > 0) {
			hotLabel.gameObject.SetActive(true);
			hotText.gameObject.SetActive(true);
			hotLabel.text = "HoT\n(Magic)";
			hotText.text = hot + "/s for " + spell.CalculateHoTDuration() + "s";
		}

		// Cooldown shows only when positive and is rounded to two decimals, so 4.567 displays as
		// "4.57s".
		float cooldown = spell.GetMaxCooldown();
		if (cooldown > 0) {
			cooldownLabel.gameObject.SetActive(true);
			cooldownText.gameObject.SetActive(true);
			if (spell.isWeaponSkill && cooldown == 0) {
				cooldownText.text = "From Weapon\n(Not Equipped)";
			}
			else {
				cooldownText.text = (System.Math.Round(cooldown, 2)) + "s";
			}
		}

		// Range prints with an "m" suffix, so a range of 8 reads "8m"; a range of 0 or less leaves
		// the row hidden.
		if (spell.range > 0) {
			rangeLabel.gameObject.SetActive(true);
			rangeText.gameObject.SetActive(true);
			rangeText.text = spell.range + "m";
		}

		// The description is switched on unconditionally, so it is the one detail field Clear
		// never hides.
		description.gameObject.SetActive(true);
		description.text = spell.description;
	}

	/// <summary>
	/// Builds the sword summary cumulatively by threshold, so 7 points lists the bonus, Sword Slash
	/// and both Precision Strike lines. It then shows a spell card only at exactly 1, 5, 10, 15 or
	/// 20 points (IDs 1–5); any other count leaves the cleared panel empty.
	/// </summary>
	public void ShowSwordInfo(int skillPoints) {
		Debug.Log("SkillPointsPanelScript->ShowSwordInfo: Showing info for Sword Skill " + skillPoints);
		Clear();

		string text = "";
		if (skillPoints > 0) {
			// Bonus percentage is 0.01 × points × 100, so 10 points reads about +10%, with float
			// rounding possible in the printed digits.
			text += "Sword Spells: +" + ((_hpPerFortitude * (float)skillPoints) * 100) + "% Damage";
		}
		if (skillPoints >= 1) {
			text += "\nSword Slash: " + SwordSlash.SpellInfoDamage(skillPoints) + " Damage";
		}
		if (skillPoints >= 5) {
			text += "\nPrecision Strike: " + PrecisionStrike.SpellInfoDamage(skillPoints) + " Damage";
			text += "\nPrecision Strike: " + PrecisionStrike.SpellInfoCooldown(skillPoints) + "s Cooldown";
		}
		if (skillPoints >= 10) {
			text += "\nWhirl: " + Whirl.SpellInfoDamage(skillPoints) + " Damage";
		}
		allSpellsText.text = text;

		// Milestone points map to sword spell IDs 1 through 5 in order; no other count calls
		// ShowInfo.
		switch (skillPoints) {
		case 1:
			ShowInfo(1);
			break;
		case 5:
			ShowInfo(2);
			break;
		case 10:
			ShowInfo(3);
			break;
		case 15:
			ShowInfo(4);
			break;
		case 20:
			ShowInfo(5);
			break;
		}
	}

	/// <summary>
	/// Same pattern as the sword view, with shield spell IDs 6–10 at the 1/5/10/15/20 milestones.
	/// </summary>
	public void ShowShieldInfo(int skillPoints) {
		Debug.Log("SkillPointsPanelScript->ShowShieldInfo: Showing info for Shield Skill " + skillPoints);
		Clear();

		string text = "";
		if (skillPoints > 0) {
			text += "Block: +" + ((_hpPerFortitude * (float)skillPoints) * 100) + "% Block Chance";
			// The impact line uses the raw point count as the percentage, so 7 points reads "+7%".
			text += "\nBlock: +" + skillPoints + "% Impact on Target when Blocking";
		}
		if (skillPoints >= 5) {
			text += "\nMock: " + Mock.SpellInfoCooldown(skillPoints) + "s Cooldown";
		}
		if (skillPoints >= 10) {
			text += "\nShield Smash: " + ShieldSmash.SpellInfoDuration(skillPoints) + "s Duration";
		}
		if (skillPoints >= 15) {
			text += "\nDive: " + Dive.SpellInfoRange(skillPoints) + "m Range";
		}
		allSpellsText.text = text;
		
		switch (skillPoints) {
		case 1:
			ShowInfo(6);
			break;
		case 5:
			ShowInfo(7);
			break;
		case 10:
			ShowInfo(8);
			break;
		case 15:
			ShowInfo(9);
			break;
		case 20:
			ShowInfo(10);
			break;
		}
	}

	/// <summary>
	/// Summary has only the damage bonus line; detail cards use spell IDs 11–15 at the milestones.
	/// </summary>
	public void ShowCloseCombatInfo(int skillPoints) {
		Debug.Log("SkillPointsPanelScript->ShowCloseCombatInfo: Showing info for Close Combat Skill " + skillPoints);
		Clear();

		string text = "";
		if (skillPoints > 0) {
			text += "Close Combat Spells: +" + ((_hpPerFortitude * (float)skillPoints) * 100) + "% Damage";
		}
		allSpellsText.text = text;
		
		switch (skillPoints) {
			case 1:
				ShowInfo(11);
				break;
			case 5:
				ShowInfo(12);
				break;
			case 10:
				ShowInfo(13);
				break;
			case 15:
				ShowInfo(14);
				break;
			case 20:
				ShowInfo(15);
				break;
		}
	}

	/// <summary>
	/// Summary lines unlock at 1, 5 and 15 points; detail cards use spell IDs 16–20.
	/// </summary>
	public void ShowMarksmanshipInfo(int skillPoints) {
		Debug.Log("SkillPointsPanelScript->ShowSwordInfo: Showing info for Marksmanship Skill " + skillPoints);
		Clear();

		string text = "";
		if (skillPoints > 0) {
			text += "Bows/Guns Spells: +" + ((_hpPerFortitude * (float)skillPoints) * 100) + "% Damage";
		}
		if (skillPoints >= 1) {
			text += "\nShoot: " + Shoot.SpellInfoDamage(skillPoints) + " Damage";
		}
		if (skillPoints >= 5) {
			text += "\nHobble: " + Hobble.SpellInfoDamage(skillPoints) + " Damage";
		}
		if (skillPoints >= 15) {
			text += "\nScatter Shot: " + ScatterShot.SpellInfoDamage(skillPoints) + " Damage";
		}
		allSpellsText.text = text;

		switch (skillPoints) {
		case 1:
			ShowInfo(16);
			break;
		case 5:
			ShowInfo(17);
			break;
		case 10:
			ShowInfo(18);
			break;
		case 15:
			ShowInfo(19);
			break;
		case 20:
			ShowInfo(20);
			break;
		}
	}

	/// <summary>
	/// At 1 point or more the Throw Vial duration and area lines appear along with the bonus; later
	/// lines unlock at 5, 10, 15 and 20, and detail cards use IDs 21–25.
	/// </summary>
	public void ShowAlchemyInfo(int skillPoints) {
		Debug.Log("SkillPointsPanelScript->ShowAlchemyInfo: Showing info for Alchemy Skill " + skillPoints);
		Clear();

		string text = "";
		if (skillPoints > 0) {
			text += "Alchemy Spells: +" + ((_hpPerFortitude * (float)skillPoints) * 100) + "% Damage";
			text += "\nThrow Vial: " + ThrowVial.SpellInfoDoTDuration(skillPoints) + "s Duration";
			text += "\nThrow Vial: " + ThrowVial.SpellInfoAoERange(skillPoints) + "m AoE Range";
		}
		if (skillPoints >= 5) {
			text += "\nOverdose: " + Overdose.SpellInfoCooldown(skillPoints) + "s Cooldown";
		}
		if (skillPoints >= 10) {
			text += "\nContagion: " + Contagion.SpellInfoDoT(skillPoints) + " DoT";
			text += "\nContagion: " + Contagion.SpellInfoAoERange(skillPoints) + "m AoE Range";
		}
		if (skillPoints >= 15) {
			text += "\nGanbei!: +" + Ganbei.GetSpellInfoDamageIncrease(skillPoints) + "% Physical Damage";
		}
		if (skillPoints >= 20) {
			text += "\nMutate: " + Mutate.GetSpellInfoDuration(skillPoints) + "s Duration";
		}
		allSpellsText.text = text;

		switch (skillPoints) {
		case 1:
			ShowInfo(21);
			break;
		case 5:
			ShowInfo(22);
			break;
		case 10:
			ShowInfo(23);
			break;
		case 15:
			ShowInfo(24);
			break;
		case 20:
			ShowInfo(25);
			break;
		}
	}

	/// <summary>
	/// Fire summary lines unlock at 1, 5, 10 and 15 points, each asking that spell's static
	/// SpellInfo helpers for the current count; detail cards use IDs 26–30.
	/// </summary>
	public void ShowFireInfo(int skillPoints) {
		Debug.Log("SkillPointsPanelScript->ShowSwordInfo: Showing info for Fire Skill " + skillPoints);
		Clear();

		string text = "";
		if (skillPoints > 0) {
			text += "Fire Spells: +" + ((_hpPerFortitude * (float)skillPoints) * 100) + "% Damage";
		}
		if (skillPoints >= 1) {
			text += "\nFireball: " + Fireball.SpellInfoDamage(skillPoints) + " Damage";
			text += "\nFireball: " + Fireball.SpellInfoDoT(skillPoints) + " DoT";
		}
		if (skillPoints >= 5) {
			text += "\nEngulf: " + Engulf.SpellInfoDoT(skillPoints) + " DoT";
			text += "\nEngulf: " + Engulf.SpellInfoDoTDuration(skillPoints) + "s DoT Duration";
			text += "\nEngulf: " + Engulf.SpellInfoAoE(skillPoints) + "m Radius";
		}
		if (skillPoints >= 10) {
			text += "\nFire Storm: " + FireStorm.SpellInfoDamage(skillPoints) + " Damage";
			text += "\nFire Storm: " + FireStorm.SpellInfoDuration(skillPoints) + "s Duration";
		}
		if (skillPoints >= 15) {
			text += "\nPhoenix: " + Phoenix.SpellInfoDamage(skillPoints) + " Damage";
			text += "\nPhoenix: " + Phoenix.SpellInfoDoT(skillPoints) + " DoT";
		}
		allSpellsText.text = text;

		switch (skillPoints) {
		case 1:
			ShowInfo(26);
			break;
		case 5:
			ShowInfo(27);
			break;
		case 10:
			ShowInfo(28);
			break;
		case 15:
			ShowInfo(29);
			break;
		case 20:
			ShowInfo(30);
			break;
		}
	}

	/// <summary>
	/// Water summary lines unlock at 1, 10 and 15 points, with nothing added at 5; detail cards use
	/// IDs 31–35.
	/// </summary>
	public void ShowWaterInfo(int skillPoints) {
		Debug.Log("SkillPointsPanelScript->ShowSwordInfo: Showing info for Water Skill " + skillPoints);
		Clear();

		string text = "";
		if (skillPoints > 0) {
			text += "Water Spells: +" + ((_hpPerFortitude * (float)skillPoints) * 100) + "% Damage";
		}
		if (skillPoints >= 1) {
			text += "\nGush: " + Gush.SpellInfoDamage(skillPoints) + " Damage";
		}
		if (skillPoints >= 10) {
			text += "\nSiren of the Sea: " + SirenOfTheSea.SpellInfoHP(skillPoints) + " HP";
			text += "\nSiren of the Sea: " + SirenOfTheSea.SpellInfoDuration(skillPoints) + "s Duration";
		}
		if (skillPoints >= 15) {
			text += "\nTsunami: " + Tsunami.SpellInfoDamage(skillPoints) + " Damage";
			text += "\nTsunami: " + Tsunami.SpellInfoSlowDuration(skillPoints) + " s Slow duration";
		}
		allSpellsText.text = text;

		switch (skillPoints) {
		case 1:
			ShowInfo(31);
			break;
		case 5:
			ShowInfo(32);
			break;
		case 10:
			ShowInfo(33);
			break;
		case 15:
			ShowInfo(34);
			break;
		case 20:
			ShowInfo(35);
			break;
		}
	}

	/// <summary>
	/// Dark magic describes dread level, demon HP and demon count instead of a damage bonus, then
	/// shows detail cards with IDs 51–55 at the milestones.
	/// </summary>
	public void ShowDarkMagicInfo(int skillPoints) {
		Debug.Log("SkillPointsPanelScript.ShowDarkMagicInfo: Showing info for Dark Magic Skill " + skillPoints);
		Clear();

		string text = "";
		// Below 20 points the dread limit is points + 5, so 12 points reads "up to level 17"; at
		// 20 or more it reads "all level".
		if (skillPoints < 20) {
			text += "Can dread enemies up to level " + (skillPoints + 5);
		}
		else {
			text += "Can dread all level enemies";
		}

		if (skillPoints > 0) {
			// Demon HP is 10 per point, so 7 points reads 70.
			text += "\nInner Demon HP: " + (10 * skillPoints);
			text += "\nInner Demon Return 1% damage as HP";
		}

		// Demon count steps by bands: 1–4 gives 1, 5–9 gives 3, 10–14 gives 5, 15–19 gives 7 and
		// 20 gives 10. Zero or any count outside 1–20 adds no line.
		switch (skillPoints) {
		case 1:
		case 2:
		case 3:
		case 4:
			text += "\nMax Demons: 1";
			break;
		case 5:
		case 6:
		case 7:
		case 8:
		case 9:
			text += "\nMax Demons: 3";
			break;
		case 10:
		case 11:
		case 12:
		case 13:
		case 14:
			text += "\nMax Demons: 5";
			break;
		case 15:
		case 16:
		case 17:
		case 18:
		case 19:
			text += "\nMax Demons: 7";
			break;
		case 20:
			text += "\nMax Demons: 10";
			break;
		}

		if (skillPoints >= 5) {
			text += "\nTreachery: " + Treachery.SpellInfoDamage(skillPoints) + " Damage";
		}

		allSpellsText.text = text;

		// The detail-card switch is separate from the band switch above, so only the exact
		// milestone values show a card.
		switch (skillPoints) {
		case 1:
			ShowInfo(51);
			break;
		case 5:
			ShowInfo(52);
			break;
		case 10:
			ShowInfo(53);
			break;
		case 15:
			ShowInfo(54);
			break;
		case 20:
			ShowInfo(55);
			break;
		}
	}

	/// <summary>
	/// Healing summary lines unlock at 1, 5, 10 and 15 points; detail cards use IDs 41–45.
	/// </summary>
	public void ShowHealingInfo(int skillPoints) {
		Debug.Log("SkillPointsPanelScript->ShowSwordInfo: Showing info for Healing Skill " + skillPoints);
		Clear();

		string text = "";
		if (skillPoints > 0) {
			text += "Healing Spells: +" + ((_hpPerFortitude * (float)skillPoints) * 100) + "% Healing";
		}
		if (skillPoints >= 1) {
			text += "\nInner Surge: " + InnerSurge.SpellInfoHeal(skillPoints) + " HP";
		}
		if (skillPoints >= 5) {
			text += "\nDirect Intervention: " + DirectIntervention.SpellInfoHeal(skillPoints) + " HP";
		}
		if (skillPoints >= 10) {
			text += "\nStream of Life: " + StreamOfLife.SpellInfoHoT(skillPoints) + " HP";
			text += "\nStream of Life: " + StreamOfLife.SpellInfoAoE(skillPoints) + "m Area";
		}
		if (skillPoints >= 15) {
			text += "\nSacred Ground: " + SacredGround.SpellInfoDuration(skillPoints) + "s Duration";
			text += "\nSacred Ground: " + SacredGround.SpellInfoAoE(skillPoints) + "m Radius";
		}
		allSpellsText.text = text;

		switch (skillPoints) {
		case 1:
			ShowInfo(41);
			break;
		case 5:
			ShowInfo(42);
			break;
		case 10:
			ShowInfo(43);
			break;
		case 15:
			ShowInfo(44);
			break;
		case 20:
			ShowInfo(45);
			break;
		}
	}

	/// <summary>
	/// Charisma summary lines unlock at 1, 5, 10 and 15 points; detail cards use IDs 46–50.
	/// </summary>
	public void ShowCharismaInfo(int skillPoints) {
		Debug.Log("SkillPointsPanelScript->ShowSwordInfo: Showing info for Charisma Skill " + skillPoints);
		Clear();

		string text = "";
		if (skillPoints > 0) {
			// Uses its own 0.025 factor, so 4 points reads +10% duration.
			text += "Rallying Cries: +" + ((0.025f * (float)skillPoints) * 100) + "% Duration!";
		}
		if (skillPoints >= 1) {
			text += "\nFire When Ready!: " + FireWhenReady.SpellInfoDuration(skillPoints) + "s Duration";
		}
		if (skillPoints >= 5) {
			text += "\nIt's Just a Scratch!: " + ItsJustAScratch.SpellInfoDuration(skillPoints) + "s Duration";
		}
		if (skillPoints >= 10) {
			text += "\nWatch How I Soar!: " + WatchHowISoar.SpellInfoDuration(skillPoints) + "s Duration";
		}
		if (skillPoints >= 15) {
			text += "\nStand Together!: " + StandTogether.SpellInfoDuration(skillPoints) + "s Duration";
		}
		allSpellsText.text = text;

		switch (skillPoints) {
		case 1:
			ShowInfo(46);
			break;
		case 5:
			ShowInfo(47);
			break;
		case 10:
			ShowInfo(48);
			break;
		case 15:
			ShowInfo(49);
			break;
		case 20:
			ShowInfo(50);
			break;
		}
	}

	/// <summary>
	/// Writes only the summary and does not call Clear, so the detail panel keeps whatever spell
	/// was shown before.
	/// </summary>
	public void ShowFortitudeInfo(int skillPoints) {
		string text = "";
		if (skillPoints > 0) {
			text += "Max HP: +" + ((_hpPerFortitude * (float)skillPoints) * 100) + "%";
		}
		allSpellsText.text = text;
	}

	/// <summary>
	/// Like fortitude, this leaves the detail panel untouched; 8 points reads +10% cooldown
	/// reduction.
	/// </summary>
	public void ShowEnduranceInfo(int skillPoints) {
		string text = "";
		if (skillPoints > 0) {
			text += "Spell Cooldown Reduction: +" + ((_cooldownReductionPerEndurance * (float)skillPoints) * 100) + "%";
		}
		allSpellsText.text = text;
	}

	/// <summary>
	/// The dodge line uses 0.005 per point, so 10 points reads +5%. The two stealth-chance lines
	/// use the raw point count as a percentage.
	/// </summary>
	public void ShowStealthInfo(int skillPoints) {
		string text = "";
		if (skillPoints > 0) {
			text += "Dodge Chance: +" + ((_dodgePerStealth * (float)skillPoints) * 100) + "%";
			text += "\nRemain Stealth Chance: +" + skillPoints + "%";
			text += "\nDetect Stealth Chance: +" + skillPoints + "%";
		}
		allSpellsText.text = text;

		// Stealth clears and fills the detail panel only at 10 (ID 56) and 20 (ID 57); other
		// counts leave the previous card in place.
		switch (skillPoints) {
			case 10:
				Clear();
				ShowInfo(56);
				break;
			case 20:
				Clear();
				ShowInfo(57);
				break;
		}
	}

	/// <summary>
	/// Blanks the texts and hides every conditional field, so the next ShowInfo call starts from an
	/// empty card. currentSpell is left unchanged.
	/// </summary>
	void Clear() {
		spellName.text = "";
		spellSkill.text = "";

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

	/// <summary>
	/// Redraws the last shown spell so numbers that depend on the hero's current points are
	/// recomputed; nothing happens while currentSpell is 0.
	/// </summary>
	public void UpdateCurrentInfo() {
		// Update the active spell info panel
		if (currentSpell > 0) {
			Clear();
			ShowInfo(currentSpell);
		}
		
	}

	/// <summary>
	/// Packs the selectors' current points under fixed "sp…" keys, together with a command of
	/// "csp", serializes them with MiniJSON and writes one line to CommandComm.
	/// </summary>
	void SendToServer() {
	    // The confirmation alert appears before the send, so it shows even if the write then
	    // throws.
	    UI.current.Alert("Skill points set");

		Dictionary<string, object> cspDict = new Dictionary<string, object>();
		cspDict.Add("command", "csp");
		cspDict.Add("spSword", this.sword.pointsInSkill);
		cspDict.Add("spShield", this.shield.pointsInSkill);
		cspDict.Add("spCloseCombat", this.closeCombat.pointsInSkill);
		cspDict.Add("spMarksmanship", this.marksmanship.pointsInSkill);
		cspDict.Add("spAlchemy", this.alchemy.pointsInSkill);
		cspDict.Add("spFire", this.fire.pointsInSkill);
		cspDict.Add("spWater", this.water.pointsInSkill);
		cspDict.Add("spHealing", this.healing.pointsInSkill);
		cspDict.Add("spLightning", this.lightning.pointsInSkill);
		cspDict.Add("spDarkMagic", this.darkMagic.pointsInSkill);
		cspDict.Add("spFortitude", this.fortitude.pointsInSkill);
		cspDict.Add("spEndurance", this.endurance.pointsInSkill);
		cspDict.Add("spStealth", this.stealth.pointsInSkill);
		cspDict.Add("spCharisma", this.charisma.pointsInSkill);

		// Dictionary values are boxed ints, so the JSON carries each skill's point count as a
		// number.
		string json =  MiniJSON.Json.Serialize(cspDict);
		
		// A failed write is only logged; it is not retried, and the hero's local points are not
		// changed here.
		try {
			CommandComm.WriteLine(json);
		}
		catch (System.Exception ex) {
			Debug.Log("SpellCastCommand->Send Exception: " + ex);
		}		
	}

	/// <summary>
	/// Public entry point, for example for a UI button, that sends the selectors' current points.
	/// </summary>
	public void Apply() {
		SendToServer();
	}
}
