/*
 * Runs the panel where the player assigns spells to the six spell bar slots, whose spell IDs live
 * in Hero.current.sb1SpellId through sb6SpellId. Opening the panel disables player controls and
 * fills in each slot's name and icon; closing it re-enables them. A slot button opens the spell
 * chooser and hands it the slot number. SelectSpell then checks the slot's current spell for
 * cooldown and active buffs, ends the listed effects and sends a "csb" command to the server.
 * UpdateAssignment writes a new ID into the hero and refreshes that slot's text and icon.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.UI;
using UnityEngine.UI;

public class SpellBarAssignmentUIScript : MonoBehaviour
{

	/// <summary>
	/// Set in Awake so other code reaches the panel through this static; a second instance
	/// overwrites it.
	/// </summary>
	public static SpellBarAssignmentUIScript current;
	public Text spell1Text;
	public Text spell2Text;
	public Text spell3Text;
	public Text spell4Text;
	public Text spell5Text;
	public Text spell6Text;
	public Image spell1Image;
	public Image spell2Image;
	public Image spell3Image;
	public Image spell4Image;
	public Image spell5Image;
	public Image spell6Image;
	public Sprite blank;

    public Button selectedButtonOnEnable;

    public Image controllerCloseImage;

    void Awake () {

		current = this;
	}

	void OnDisable () {

		// Re-enables the player controls that OnEnable turned off while the panel was open.
		UI.current.controls.Player.Enable();
	}

	void Update () {
		ShowHideCloseControllerIcon();
	}

    void ShowHideCloseControllerIcon() {
        // The close icon appears only while a gamepad is connected, using the PlayStation or Xbox
        // button sprite depending on UI.current.isDSController. It is rechecked every frame, so
        // plugging in or removing a pad updates it.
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

	void OnEnable () {

		UI.current.controls.Player.Disable();

        // A selected button is needed for gamepad navigation, so one is chosen only when a pad is
        // present.
        if (Gamepad.all.Count > 0) {
        	selectedButtonOnEnable.Select();
        }
		// An ID of 0 or less means an empty slot, shown with no text and the blank sprite.
		// Otherwise the name comes from Spell.Get and the icon from the spell effect's Image.
		if (Hero.current.sb1SpellId > 0){
			Spell s = Spell.Get(Hero.current.sb1SpellId);
			spell1Text.text = s.name;
			spell1Image.sprite = SpellTypes.current.GetSpellEffect(Hero.current.sb1SpellId).GetComponent<Image>().sprite;
		}
		else {
			spell1Text.text = "";
			spell1Image.sprite = blank;
		}
		if (Hero.current.sb2SpellId > 0){
			Spell s = Spell.Get(Hero.current.sb2SpellId);
			spell2Text.text = s.name;
			spell2Image.sprite = SpellTypes.current.GetSpellEffect(Hero.current.sb2SpellId).GetComponent<Image>().sprite;
		}
		else {
			spell2Text.text = "";
			spell2Image.sprite = blank;
		}
		if (Hero.current.sb3SpellId > 0){
			Spell s = Spell.Get(Hero.current.sb3SpellId);
			spell3Text.text = s.name;
			spell3Image.sprite = SpellTypes.current.GetSpellEffect(Hero.current.sb3SpellId).GetComponent<Image>().sprite;
		}
		else {
			spell3Text.text = "";
			spell3Image.sprite = blank;
		}
		if (Hero.current.sb4SpellId > 0){
			Spell s = Spell.Get(Hero.current.sb4SpellId);
			spell4Text.text = s.name;
			spell4Image.sprite = SpellTypes.current.GetSpellEffect(Hero.current.sb4SpellId).GetComponent<Image>().sprite;
		}
		else {
			spell4Text.text = "";
			spell4Image.sprite = blank;
		}
		if (Hero.current.sb5SpellId > 0){
			Spell s = Spell.Get(Hero.current.sb5SpellId);
			spell5Text.text = s.name;
			spell5Image.sprite = SpellTypes.current.GetSpellEffect(Hero.current.sb5SpellId).GetComponent<Image>().sprite;
		}
		else {
			spell5Text.text = "";
			spell5Image.sprite = blank;
		}
		if (Hero.current.sb6SpellId > 0){
			Spell s = Spell.Get(Hero.current.sb6SpellId);
			spell6Text.text = s.name;
			spell6Image.sprite = SpellTypes.current.GetSpellEffect(Hero.current.sb6SpellId).GetComponent<Image>().sprite;
		}
		else {
			spell6Text.text = "";
			spell6Image.sprite = blank;
		}
	}

	/// <summary>
	/// The button's name must be the slot number as digits, such as "3"; Int32.Parse throws on any
	/// other name.
	/// </summary>
	public void SelectFromSpellChooser (Button button) {

		UI.current.ToggleSpellChooserPanel();
		SpellChooseUIScript.current.spellButtonID = Int32.Parse(button.name);
		SpellChooseUIScript.current.sender = button;
	}

	public void SelectSpell(int spellButton, int spellTypeID) {
		/* determine the availability of the requested spell.
		 * If it is currently in cooldown, or the current button's spell is in cooldown,
		 * disallow the change. 
		 * If the current button's spell has an effect that should be ended early prompt
		 * the player to see if they want to end. If they do, end it and do the change
		 */

		bool spellSwapOK = true; // this assumes that the player is allowed. Check to see if that's right.

		// Both checks run even when the first fails, so the player can see both alerts at once.
		if (!CheckSpellButtonCooldown(spellButton)) {
			spellSwapOK = false;
			UI.current.Alert("Sorry, you cannot swap spells in cooldown");
		}

		if (!IsSpellButtonBuffOKToEnd(spellButton)) {
			spellSwapOK = false;
			UI.current.Alert("Sorry, you cannot swap spells with active effects");
		}

		// Effects are cleared before the change is sent, so the listed buffs end even if the send
		// fails.
		if (spellSwapOK) {
			EndBuffsEarly(spellButton);
			SendSpellbarChange(spellButton, spellTypeID);
		}
	}

	/// <summary>
	/// Unlike OnEnable, an ID of 0 here shows "Unassigned". A slot number outside 1–6 changes
	/// nothing.
	/// </summary>
	public void UpdateAssignment(int spellButton, int spellTypeID) {

		switch (spellButton) {
			case 1:
				Hero.current.sb1SpellId = spellTypeID;
				if (spellTypeID == 0 ) {
					spell1Text.text = "Unassigned";
					spell1Image.sprite = blank;
				}
				else {
					spell1Text.text = Spell.Get(spellTypeID).name;
					spell1Image.sprite = SpellTypes.current.GetSpellEffect(spellTypeID).GetComponent<Image>().sprite;
				}
				break;

			case 2:
				Hero.current.sb2SpellId = spellTypeID;
				if (spellTypeID == 0 ) {
					spell2Text.text = "Unassigned";
					spell2Image.sprite = blank;
				}
				else {
					spell2Text.text = Spell.Get(spellTypeID).name;
					spell2Image.sprite = SpellTypes.current.GetSpellEffect(spellTypeID).GetComponent<Image>().sprite;
				}
				break;

			case 3:
				Hero.current.sb3SpellId = spellTypeID;
				if (spellTypeID == 0 ) {
					spell3Text.text = "Unassigned";
					spell3Image.sprite = blank;
				}
				else {
					spell3Text.text = Spell.Get(spellTypeID).name;
					spell3Image.sprite = SpellTypes.current.GetSpellEffect(spellTypeID).GetComponent<Image>().sprite;
				}
				break;

			case 4:
				Hero.current.sb4SpellId = spellTypeID;
				if (spellTypeID == 0 ) {
					spell4Text.text = "Unassigned";
					spell4Image.sprite = blank;
				}
				else {
					spell4Text.text = Spell.Get(spellTypeID).name;
					spell4Image.sprite = SpellTypes.current.GetSpellEffect(spellTypeID).GetComponent<Image>().sprite;
				}
				break;

			case 5:
				Hero.current.sb5SpellId = spellTypeID;
				if (spellTypeID == 0 ) {
					spell5Text.text = "Unassigned";
					spell5Image.sprite = blank;
				}
				else {
					spell5Text.text = Spell.Get(spellTypeID).name;
					spell5Image.sprite = SpellTypes.current.GetSpellEffect(spellTypeID).GetComponent<Image>().sprite;
				}
				break;

			case 6:
				Hero.current.sb6SpellId = spellTypeID;
				if (spellTypeID == 0 ) {
					spell6Text.text = "Unassigned";
					spell6Image.sprite = blank;
				}
				else {
					spell6Text.text = Spell.Get(spellTypeID).name;
					spell6Image.sprite = SpellTypes.current.GetSpellEffect(spellTypeID).GetComponent<Image>().sprite;
				}
				break;
		}
	}

	bool CheckSpellButtonCooldown(int button) {
		/* for the requested button, get its cooldown time. If it is > 0,
		 * can't make the change
		 */
		float cooldown = 0;

		switch (button) {
			case 1:
				// A slot whose spell is not found by Spell.Get counts as cooldown 0, so it can be
				// swapped.
				if (Spell.Get(Hero.current.sb1SpellId) !=  null) {
					cooldown = Hero.current.GetSpellCooldown(Spell.Get(Hero.current.sb1SpellId).cooldownID);
				}
				else {
					cooldown = 0;
				}
				break;

			case 2:
				if (Spell.Get(Hero.current.sb2SpellId) !=  null) {
					cooldown = Hero.current.GetSpellCooldown(Spell.Get(Hero.current.sb2SpellId).cooldownID);
				}
				else {
					cooldown = 0;
				}
				break;

			case 3:
				if (Spell.Get(Hero.current.sb3SpellId) !=  null) {
					cooldown = Hero.current.GetSpellCooldown(Spell.Get(Hero.current.sb3SpellId).cooldownID);
				}
				else {
					cooldown = 0;
				}
				break;

			case 4:
				if (Spell.Get(Hero.current.sb4SpellId) !=  null) {
					cooldown = Hero.current.GetSpellCooldown(Spell.Get(Hero.current.sb4SpellId).cooldownID);
				}
				else {
					cooldown = 0;
				}
				break;

			case 5:
				if (Spell.Get(Hero.current.sb5SpellId) !=  null) {
					cooldown = Hero.current.GetSpellCooldown(Spell.Get(Hero.current.sb5SpellId).cooldownID);
				}
				else {
					cooldown = 0;
				}
				break;

			case 6:
				if (Spell.Get(Hero.current.sb6SpellId) !=  null) {
					cooldown = Hero.current.GetSpellCooldown(Spell.Get(Hero.current.sb6SpellId).cooldownID);
				}
				else {
					cooldown = 0;
				}
				break;
		}

		// Also returns true for a slot outside 1–6, since cooldown stays 0.
		if (cooldown > 0) {
			return false;
		}
		else {
			return true;
		}
	}

	/// <summary>
	/// Zeroes the remaining time of the four spells that IsSpellButtonBuffOKToEnd always lets
	/// through; any other spell is left untouched.
	/// </summary>
	void EndBuffsEarly(int button) {
		/* determine if the current spell does anything that needs to be ended early,
		 * and if so, do that.
		 */

		int buttonCurrentSpell = 0;

		switch (button) {
			case 1:
				buttonCurrentSpell = Hero.current.sb1SpellId;
				break;

			case 2:
				buttonCurrentSpell = Hero.current.sb2SpellId;
				break;

			case 3:
				buttonCurrentSpell = Hero.current.sb3SpellId;
				break;

			case 4:
				buttonCurrentSpell = Hero.current.sb4SpellId;
				break;

			case 5:
				buttonCurrentSpell = Hero.current.sb5SpellId;
				break;

			case 6:
				buttonCurrentSpell = Hero.current.sb6SpellId;
				break;
		}

		switch (buttonCurrentSpell) {
			case Hero._darkPurposeC:
				Hero.current.darkPurposeRemaining = 0;
				break;

			case Hero._revengeC:
				Hero.current.revengeRemaining = 0;
				break;

			case Hero._darkShieldC:
				// The dark shield spell is ended by zeroing shieldOfLightRemaining.
				Hero.current.shieldOfLightRemaining = 0;
				break;

			case Hero._lifeAfterDeathC:
				Hero.current.lifeAfterDeathRemaining = 0;
				break;
		}
	}

	bool IsSpellButtonBuffOKToEnd(int button) {
		/* Some spells when cast turn off other active spells.
		 * So, this button may have just cast DP, which activates the
		 * the toRecipient and toRecipientHealOverTime  effects in the 
		 * inCombatEffects group (DarkPurpose and BlessedDarkPurpose, respectively). 
		 * If this spell is selected to be changed, we need to warn the player
		 * so they don't inadvertantly unassign this spell type while it is active.
		 */

		int buttonCurrentSpell = 0;
		// Read through GetBuffCooldown for the slot's current spell, separately from the spell
		// cooldown used by CheckSpellButtonCooldown.
		float cooldown = 0;

		switch (button) {
			case 1:
				buttonCurrentSpell = Hero.current.sb1SpellId;
				cooldown = Hero.current.GetBuffCooldown(Hero.current.sb1SpellId);
				break;

			case 2:
				buttonCurrentSpell = Hero.current.sb2SpellId;
				cooldown = Hero.current.GetBuffCooldown(Hero.current.sb2SpellId);
				break;

			case 3:
				buttonCurrentSpell = Hero.current.sb3SpellId;
				cooldown = Hero.current.GetBuffCooldown(Hero.current.sb3SpellId);
				break;

			case 4:
				buttonCurrentSpell = Hero.current.sb4SpellId;
				cooldown = Hero.current.GetBuffCooldown(Hero.current.sb4SpellId);
				break;

			case 5:
				buttonCurrentSpell = Hero.current.sb5SpellId;
				cooldown = Hero.current.GetBuffCooldown(Hero.current.sb5SpellId);
				break;

			case 6:
				buttonCurrentSpell = Hero.current.sb6SpellId;
				cooldown = Hero.current.GetBuffCooldown(Hero.current.sb6SpellId);
				break;
		}

		switch (buttonCurrentSpell) {
			// These four spells are always allowed because EndBuffsEarly clears their effects. Any
			// other spell blocks the swap while its buff cooldown is above 0.
			case Hero._darkPurposeC:
				return true;

			case Hero._revengeC:
				return true;

			case Hero._darkShieldC:
				return true;

			case Hero._lifeAfterDeathC:
				return true;

			default:
				if (cooldown > 0) {
					return false;
				}
				else {
					return true;
				}
		}
	}

	void SendSpellbarChange (int spellButton, int spellTypeID) {

		Dictionary<string, object> item = new Dictionary<string, object>();

		item.Add("command", "csb"); // what message am I sending to the server
		item.Add("spellButton", spellButton); // 1,2,3,4,5,6
		item.Add("spellId", spellTypeID); // the spell being assigned to the spellbar button
		// For slot 2 and spell 15 this yields {"command":"csb","spellButton":2,"spellId":15}.
		string s = Json.Serialize(item);

		try
		{
			CommandComm.WriteLine(s);
		}
		catch (Exception e)
		{
			Debug.Log("SpellBarAssignmentUIScript->Send Exception: " + e);
		}
	}
}
