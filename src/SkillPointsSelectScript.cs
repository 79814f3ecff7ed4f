/*
 * Tracks how many of up to 20 skill points are assigned to one skill and shows them as a row of 20
 * buttons. Each button's sprite switches between the active and inactive images held by
 * SkillPointsPanelScript.current. AddPoint and RemovePoint change pointsInSkill, then repaint the
 * buttons, open or close the points panel and ask the shared panel to refresh. The buttons array
 * is filled from the twenty inspector fields by LoadButtons, which OnEnable runs and UpdateButtons
 * runs on first use, so every field must be assigned before either runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Concurrent;

public class SkillPointsSelectScript : MonoBehaviour {

	public Button button1; 
	public Button button2; 
	public Button button3; 
	public Button button4; 
	public Button button5; 
	public Button button6; 
	public Button button7; 
	public Button button8; 
	public Button button9; 
	public Button button10; 
	public Button button11; 
	public Button button12; 
	public Button button13; 
	public Button button14; 
	public Button button15; 
	public Button button16; 
	public Button button17; 
	public Button button18; 
	public Button button19; 
	public Button button20; 

	public string skill1SpellID;
	public string skill5SpellID; 
	public string skill10SpellID; 
	public string skill15SpellID; 
	public string skill20SpellID; 	

	private readonly object _buttonLock = new object();
	/// <summary>
	/// Slot i holds button i+1 once LoadButtons has run; until then every entry is null.
	/// </summary>
	private Button[] buttons = new Button[20];

	public GameObject pointsPanel;
	public string spellClassString;
	public Text spellClassText;
	public Image spellImage;
	public Text spellText;
	public Text skillDamageText;
	public int pointsInSkill;
	/// <summary>
	/// Read here when checking the hero's overall point limit; nothing in this class changes it.
	/// </summary>
	public int totalPointsUsed;

	private bool buttonsLoaded = false;

	/// <summary>
	/// Toggles on the panel's current active state rather than on pointsInSkill, so a skill that
	/// has points can still be collapsed by hand.
	/// </summary>
	public void ShowHide() {
		if (pointsPanel.activeInHierarchy) {
			SetNameAndDropDownIcon(false);
		}
		else {
			SetNameAndDropDownIcon(true);
		}
	}

    private void SetNameAndDropDownIcon(bool showing) {
		try {
			if (showing) {
				pointsPanel.SetActive(true);
				// The arrow appended to the class name shows the state: ▼ when the panel is open,
				// ▷ when it is closed.
				spellClassText.text = " " + spellClassString + " ▼";
			}
			else {
				pointsPanel.SetActive(false);
				spellClassText.text = " " + spellClassString + " ▷";
			}
		}
		catch (Exception e) {
			Console.WriteLine(e);
			Console.WriteLine("Spell Class: " + spellClassString);
		}
	}

	/// <summary>
	/// Opens the panel exactly when the skill has at least one point, so skills with no points stay
	/// collapsed after a change.
	/// </summary>
	private void ShowHidePoints() {
		if (pointsInSkill > 0) {
			SetNameAndDropDownIcon(true);
		}
		else {
			SetNameAndDropDownIcon(false);
		}
	}

	public void AddPoint() {
		/* check to see if we have room for another skill point. If so, assign it and update the view.
		 */
		 if (pointsInSkill < 20 && (totalPointsUsed + 1) <= Hero.current.MaxAvailableSkillPoints()) {
			pointsInSkill += 1;
			UpdateButtons();
			ShowHidePoints();
			SkillPointsPanelScript.current.UpdateView();
		}
		else if (pointsInSkill == 20) {
			Debug.Log("You have already assigned " + pointsInSkill.ToString() + " skill points to this skill");
			UI.current.Alert("You have already assigned " + pointsInSkill.ToString() + " skill points to this skill");
		}
		else if (totalPointsUsed == Hero.current.MaxAvailableSkillPoints()) {
			Debug.Log("You have already assigned all " + Hero.current.MaxAvailableSkillPoints().ToString() + " skill points available");
			UI.current.Alert("You have already assigned all " + Hero.current.MaxAvailableSkillPoints().ToString() + " skill points available");
		}
	}

	public void RemovePoint() {
		/* check to see if we have a skill point in this skill to remove.  If so, remove it and update the view.
		 */
		 if (pointsInSkill > 0) {
			pointsInSkill -= 1;
			UpdateButtons();
			ShowHidePoints();
			SkillPointsPanelScript.current.UpdateView();
		}
	}

	public void UpdateButtons() {
		/* This sets the number of buttons to show enabled based on the number of points assigned to this skill
		 */
		if (!buttonsLoaded) {
			LoadButtons();
		}
		for (int i = 0; i < buttons.Length; i++) {
			// With pointsInSkill at 3, indices 0–2 get the active sprite and 3–19 get the inactive
			// one.
			if (i < pointsInSkill) {
				buttons[i].image.sprite = SkillPointsPanelScript.current.skillPointActive;
			}
			else {
				buttons[i].image.sprite = SkillPointsPanelScript.current.skillPointInactive;
			}
		}
	}

	private void LoadButtons() {
		lock (_buttonLock) {
			buttons[0] = button1;
			buttons[1] = button2;
			buttons[2] = button3;
			buttons[3] = button4;
			buttons[4] = button5;
			buttons[5] = button6;
			buttons[6] = button7;
			buttons[7] = button8;
			buttons[8] = button9;
			buttons[9] = button10;
			buttons[10] = button11;
			buttons[11] = button12;
			buttons[12] = button13;
			buttons[13] = button14;
			buttons[14] = button15;
			buttons[15] = button16;
			buttons[16] = button17;
			buttons[17] = button18;
			buttons[18] = button19;
			buttons[19] = button20;
		}
		buttonsLoaded = true;
	}

    /// <summary>
    /// Reloads the buttons each time the object is enabled, then sets the panel state from the
    /// current points.
    /// </summary>
    void OnEnable () {

		LoadButtons();
		ShowHidePoints();
    }

	public void Point1 () {

		// Copies the first point button's current sprite onto the skill image.
		spellImage.sprite = button1.image.sprite;
    }

}
