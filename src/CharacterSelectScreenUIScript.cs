/*
 * Runs the character select screen. It fits a UI root into the device safe area, fetches up to
 * four characters from the server, and loads each character's name, level, zone, appearance and
 * worn model IDs into a slot widget. A screen-level mode of "select" or "delete" is mirrored into
 * each slot widget on toggle. Exit and server change both send a logout command before quitting or
 * loading the "Servers" scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

public class CharacterSelectScreenUIScript : MonoBehaviour {
    public static CharacterSelectScreenUIScript current;

    public Text serverName;

    public CharacterSlotScript slot1;
    public CharacterSlotScript slot2;
    public CharacterSlotScript slot3;
    public CharacterSlotScript slot4;

    /// <summary>
    /// Filled from the four inspector slots in Start, before CreateList indexes into it.
    /// </summary>
    CharacterSlotScript[] slots = new CharacterSlotScript[4];

    private Dictionary<string, object> responseDict = new Dictionary<string, object>();

    public Button deleteButton;
    public Text deleteButtonText;
    public RectTransform safeArea;

    string mode = "select";

    /// <summary>
    /// Fallback clothing model IDs used when the server data names no legs or, for female
    /// characters, no chest item.
    /// </summary>
    const int _boxersModelID = 1;
    const int _braModelID = 2;
    const int _pantiesModelID = 3;

    public void ExitGame() {
        LogOutCommand logoutCommand = new LogOutCommand();
        logoutCommand.Send();
        Application.Quit();
    }

    public void ChangeServer() {
        LogOutCommand logoutCommand = new LogOutCommand();
        logoutCommand.Send();
        SceneManager.LoadScene("Servers");
    }

    // Start is called before the first frame update
    void Start()
    {
        slots[0] = slot1;
        slots[1] = slot2;
        slots[2] = slot3;
        slots[3] = slot4;

        UpdateCharacters();
        // Only the text before the first dot of the server host is shown, so "alpha.host" shows
        // "alpha".
        serverName.text = "Current Server: " + SocketLogin.windsserver.Split('.')[0];
    }

    private void Awake() {
        current = this;
        SetSafeArea();
    }

    /// <summary>
    /// This converts the pixel safe-area rectangle into normalised anchors. For example, on a
    /// 2000-pixel-wide screen, a safe area from x 100 with width 1800 gives anchor x values of 0.05
    /// and 0.95.
    /// </summary>
    void SetSafeArea() {
        Vector2 anchorMin = Screen.safeArea.position;
        Vector2 anchorMax = Screen.safeArea.position + Screen.safeArea.size;
        anchorMin.x /= Screen.width;
        anchorMin.y /= Screen.height;
        anchorMax.x /= Screen.width;
        anchorMax.y /= Screen.height;
        safeArea.anchorMin = anchorMin;
        safeArea.anchorMax = anchorMax;
    }

    public void UpdateCharacters() {
        GetCharacters gcharacters = new GetCharacters();
        // The response maps each character ID, as a string key, to a dictionary of that
        // character's fields.
        responseDict = gcharacters.Get();
        CreateList();
    }

    void CreateList() {
        int slotNumber = 0;

        // Every slot is cleared first, so a slot the new list does not fill offers creation again.
        foreach (CharacterSlotScript slot in slots) {
            slot.ClearSlotData();
            slot.EnterCreateMode();
        }

            int i = 0;
            foreach (KeyValuePair<string, object> kvp in responseDict) {

                Dictionary<string, object> CharInfoDict = (Dictionary<string, object>)kvp.Value;


                // Characters fill the slots in the dictionary's enumeration order, starting at the
                // first slot.
                CharacterSlotScript NewButton = slots[i];

                Debug.Log("Character slot " + (i + 1) + " Name: " + CharInfoDict["name"] + " Level " + CharInfoDict["level"] + " ZoneID " + CharInfoDict["zoneid"] + "RaceID: " + CharInfoDict["raceid"] + " Sex: " + CharInfoDict["sex"]);

                NewButton.characterID = long.Parse(kvp.Key);
				NewButton.characterName = (string)CharInfoDict["name"];
				// Numeric fields are unboxed as long before narrowing to int, because unboxing in
				// C# needs the exact boxed type and a direct (int) cast of a boxed long throws.
				NewButton.level = (int)(long)CharInfoDict["level"];
                NewButton.zoneID = (int)(long)CharInfoDict["zoneid"];
				NewButton.raceID = (int)(long)CharInfoDict["raceid"];
				NewButton.sex = (string)CharInfoDict["sex"];
				NewButton.skinToneID = (int)(long)CharInfoDict["skinToneID"];
				NewButton.eyeColorID = (int)(long)CharInfoDict["eyeColorID"];
				NewButton.hairStyleID = (int)(long)CharInfoDict["hairStyleID"];
				NewButton.hairColorID = (int)(long)CharInfoDict["hairColorID"];

                if (CharInfoDict.ContainsKey("legs")) {
                    NewButton.legsModelID = (int)(long)CharInfoDict["legs"];
                } else if ((String)CharInfoDict["sex"] == "f") {
                    NewButton.legsModelID = _pantiesModelID;
                } else {
                    NewButton.legsModelID = _boxersModelID;
                }

                // With no chest entry, only female characters get the bra fallback; others keep
                // what ClearSlotData left.
                if (CharInfoDict.ContainsKey("chest") == false && (string)CharInfoDict["sex"] == "f") {
                    NewButton.chestModelID = _braModelID;
                } else if(CharInfoDict.ContainsKey("chest")) {
                    NewButton.chestModelID = (int)(long)CharInfoDict["chest"];
                }

				if (CharInfoDict.ContainsKey("head")) {
                    NewButton.headModelID = (int)(long)CharInfoDict["head"];
                }

				if (CharInfoDict.ContainsKey("hands")) {
                    NewButton.handsModelID = (int)(long)CharInfoDict["hands"];
                }

				if (CharInfoDict.ContainsKey("feet")) {
                    NewButton.feetModelID = (int)(long)CharInfoDict["feet"];
                }

				if (CharInfoDict.ContainsKey("primary")) {
                    NewButton.primaryWeaponModelID = (int)(long)CharInfoDict["primary"];
                }

				if (CharInfoDict.ContainsKey("secondary")) {
                    NewButton.secondaryWeaponModelID = (int)(long)CharInfoDict["secondary"];
                }

                // Slot numbers shown to the widget start at 1.
                NewButton.slotNumber = slotNumber + 1;
                NewButton.Setup();

                i++;
                slotNumber++;
            }

    }


    public void ChangeMode() {
        if(mode == "select") {
            EnterDeleteMode();
        } else if(mode == "delete") {
            EnterSelectMode();
        }
    }

    public void EnterDeleteMode() {
        mode = "delete";
        deleteButtonText.text = "Cancel Delete";

        foreach(CharacterSlotScript slot in slots) {
            // Only slots holding a character switch to delete; empty slots that offer creation are
            // left alone.
            if(slot.mode == "select") {
                slot.EnterDeleteMode();
            }
        }
    }

    public void EnterSelectMode() {
        mode = "select";
        deleteButtonText.text = "Delete a Character";
        foreach (CharacterSlotScript slot in slots) {
            if (slot.mode == "delete") {
                slot.EnterSelectMode();
            }
        }
    }

}
