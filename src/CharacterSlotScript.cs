/*
 * Drives one character-select slot, whose button does one of three things depending on the string
 * in mode: open the character creation scene, log into the stored character by loading its zone
 * scene, or ask the server to delete it. Setup expects the public character fields to be filled
 * first; it then switches to select mode, gives all eleven animators their controllers (appearance
 * from HeroTypes, gear and weapons from Resources by model id), faces them the same way and writes
 * the description. EnterDeleteMode, EnterSelectMode and EnterCreateMode only change mode and the
 * button label. A delete sends the request, blanks the animators and data, returns the slot to
 * create mode and has CharacterSelectScreenUIScript.current refresh the characters and return to
 * its select mode.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using System;
using System.Collections.Generic;
using MiniJSON;

public class CharacterSlotScript : MonoBehaviour
{
    /// <summary>
    /// Slot 1 takes input focus in OnEnable; the number also appears in the clearing log message.
    /// </summary>
    public int slotNumber;

    public Text description;
    public Button actionButton;
    public Text buttonText;

    public Animator bodyAnimator;
    public Animator eyesAnimator;
    public Animator hairAnimator;
    public Animator hairBackAnimator;

    public Animator chestAnimator;
    public Animator legsAnimator;
    public Animator headAnimator;
    public Animator handsAnimator;
    public Animator feetAnimator;
    public Animator primaryWeaponAnimator;
    public Animator secondaryWeaponAnimator;

    public Camera previewCamera;

    /// <summary>
    /// A value above zero marks the slot as holding a character: Setup only acts when it is
    /// positive, and ClearSlotData sets it back to 0.
    /// </summary>
    public long characterID;
    public int zoneID;
    public string characterName;
    public int level;
    public int raceID;
    public string sex;
    public int skinToneID;
    public int eyeColorID;
    public int hairStyleID;
    public int hairColorID;
    public int headModelID;
    public int chestModelID;
    public int handsModelID;
    public int legsModelID;
    public int feetModelID;
    public int primaryWeaponModelID;
    public int secondaryWeaponModelID;

    /// <summary>
    /// Compared as a plain string in SelectCreate, so any value other than "create", "select" or
    /// "delete" makes the button do nothing.
    /// </summary>
    public string mode = "create";

    private void OnEnable()
    {
        // OnEnable runs every time the object is enabled, so the first slot takes focus again each
        // time the screen is shown.
        if (this.slotNumber == 1)
        {
            this.actionButton.Select();
        }
    }

    public void SelectCreate()
    {
        if (this.mode == "create")
        {
            SceneManager.LoadScene("CreateCharacter");
        }
        else if (this.mode == "select")
        {
            Debug.Log("Logging into character id: " + this.characterID);
            // Set before the scene load starts, so the chosen id is already stored when the new
            // scene begins.
            Account.currentCharacterID = this.characterID;
            SetupPlayer setup = new SetupPlayer(this.characterID);
            // GetZone gives the name passed to LoadScene, while Setup uses GetZoneFriendly for the
            // text shown in the description.
            string zone = ZoneTypes.GetZone(this.zoneID);
            Debug.Log("Zone Name to load: " + zone);
            SceneManager.LoadScene(zone);
        }
        else if (this.mode == "delete")
        {
            // SendDelete reads characterID, so it must run before ClearSlotData sets the id to 0;
            // otherwise the request would carry 0.
            this.SendDelete();
            this.ClearSlotData();
            this.EnterCreateMode();
            CharacterSelectScreenUIScript.current.UpdateCharacters();
            CharacterSelectScreenUIScript.current.EnterSelectMode();
        }
    }

    private void SetAnimators()
    {
    }

    public void Setup()
    {
        // With no character (id 0 or below), nothing is changed and mode keeps its current value.
        if (this.characterID > 0) // found character
        {
            this.mode = "select";
            this.bodyAnimator.runtimeAnimatorController = HeroTypes.GetHeroAnim(this.sex, this.skinToneID);
            this.eyesAnimator.runtimeAnimatorController = HeroTypes.GetEyesAnim(this.sex, this.eyeColorID);
            this.hairAnimator.runtimeAnimatorController = HeroTypes.GetHairAnim(this.sex, this.hairStyleID, this.hairColorID);
            this.hairBackAnimator.runtimeAnimatorController = HeroTypes.GetHairBackAnim(this.sex, this.hairStyleID, this.hairColorID);
            // Rebind follows each controller swap so the animator binds to the new controller's
            // animated properties.
            this.bodyAnimator.Rebind();
            this.eyesAnimator.Rebind();
            this.hairAnimator.Rebind();
            this.hairBackAnimator.Rebind();

            // Assigning a controller resets an animator's parameters, so the gear controllers are
            // set before Direction is written below.
            this.SetGear();

            // The same Direction value goes to all eleven animators, so the layered body, hair,
            // gear and weapon sprites face the same way.
            this.bodyAnimator.SetInteger("Direction", 4);
            this.eyesAnimator.SetInteger("Direction", 4);
            this.hairAnimator.SetInteger("Direction", 4);
            this.hairBackAnimator.SetInteger("Direction", 4);
            this.chestAnimator.SetInteger("Direction", 4);
            this.legsAnimator.SetInteger("Direction", 4);
            this.headAnimator.SetInteger("Direction", 4);
            this.handsAnimator.SetInteger("Direction", 4);
            this.feetAnimator.SetInteger("Direction", 4);
            this.primaryWeaponAnimator.SetInteger("Direction", 4);
            this.secondaryWeaponAnimator.SetInteger("Direction", 4);

            string zone = ZoneTypes.GetZoneFriendly(this.zoneID);
            string nat = HeroTypes.GetHeroNationality(this.raceID);

            // For example, name "Bran", level 12 and sex "m" give four lines: "Bran", "Level 12",
            // the nationality followed by " Male", and the friendly zone name.
            this.description.text = this.characterName + "\nLevel " + this.level + "\n" +
            nat + " " + this.GetSexFull(this.sex) + "\n" + zone;
            this.buttonText.text = "Select";
            this.buttonText.color = Color.white;
        }
    }

    /// <summary>
    /// Each path repeats the id as folder and file prefix: headModelID 7 loads
    /// "Sprites/Gear/7/7Controller", and the weapons use "Sprites/Weapons/" instead. Resources.Load
    /// returns null when no asset matches, which leaves that animator without a controller.
    /// </summary>
    private void SetGear()
    {
        
        this.headAnimator.runtimeAnimatorController = (RuntimeAnimatorController)Resources.Load("Sprites/Gear/" + this.headModelID.ToString() + "/" + this.headModelID.ToString() + "Controller");
        this.chestAnimator.runtimeAnimatorController = (RuntimeAnimatorController)Resources.Load("Sprites/Gear/" + this.chestModelID.ToString() + "/" + this.chestModelID.ToString() + "Controller");
        this.handsAnimator.runtimeAnimatorController = (RuntimeAnimatorController)Resources.Load("Sprites/Gear/" + this.handsModelID.ToString() + "/" + this.handsModelID.ToString() + "Controller");
        this.legsAnimator.runtimeAnimatorController = (RuntimeAnimatorController)Resources.Load("Sprites/Gear/" + this.legsModelID.ToString() + "/" + this.legsModelID.ToString() + "Controller");
        this.feetAnimator.runtimeAnimatorController = (RuntimeAnimatorController)Resources.Load("Sprites/Gear/" + this.feetModelID.ToString() + "/" + this.feetModelID.ToString() + "Controller");
        this.primaryWeaponAnimator.runtimeAnimatorController = (RuntimeAnimatorController)Resources.Load("Sprites/Weapons/" + this.primaryWeaponModelID.ToString() + "/" + this.primaryWeaponModelID.ToString() + "Controller");
        this.secondaryWeaponAnimator.runtimeAnimatorController = (RuntimeAnimatorController)Resources.Load("Sprites/Weapons/" + this.secondaryWeaponModelID.ToString() + "/" + this.secondaryWeaponModelID.ToString() + "Controller");

        this.headAnimator.Rebind();
        this.chestAnimator.Rebind();
        this.handsAnimator.Rebind();
        this.legsAnimator.Rebind();
        this.feetAnimator.Rebind();
        this.primaryWeaponAnimator.Rebind();
        this.secondaryWeaponAnimator.Rebind();
    }

    /// <summary>
    /// Only the exact string "m" gives "Male"; any other value, null included, gives "Female".
    /// </summary>
    private string GetSexFull(string s)
    {
        if (s == "m")
        {
            return "Male";
        }
        else
        {
            return "Female";
        }
    }

    /// <summary>
    /// The label turns red so delete mode stands apart from select and create, which both use
    /// white.
    /// </summary>
    public void EnterDeleteMode()
    {
        this.mode = "delete";
        this.buttonText.color = Color.red;
        this.buttonText.text = "Delete";
    }

    public void EnterSelectMode()
    {
        this.mode = "select";
        this.buttonText.color = Color.white;
        this.buttonText.text = "Select";
    }

    public void EnterCreateMode()
    {
        this.mode = "create";
        this.buttonText.color = Color.white;
        this.buttonText.text = "Create Character";
    }

    private void Start()
    {
    }

    /// <summary>
    /// Sends {"command":"deletecharacter","id":&lt;characterID&gt;} as one JSON line. A write
    /// failure is logged and swallowed, so SelectCreate goes on to clear the slot even if the
    /// request never went out.
    /// </summary>
    private void SendDelete()
    {
        Dictionary<string, object> outDict = new Dictionary<string, object>();
        outDict.Add("command", "deletecharacter");
        outDict.Add("id", this.characterID);
        string str = MiniJSON.Json.Serialize(outDict);
        Debug.Log("Asking server to delete: " + str);
        try
        {
            CommandComm.WriteLine(str);
        }
        catch (Exception e)
        {
            Debug.Log("CharacterSlotScript->SendDelete Write Exception: " + e);
        }
    }

    /// <summary>
    /// Gives all eleven animators the one blank controller and rebinds them. UnloadUnusedAssets
    /// then frees controllers that are no longer referenced, such as the ones the slot used before.
    /// </summary>
    private void LoadBlanks()
    {
        this.bodyAnimator.runtimeAnimatorController = (RuntimeAnimatorController)Resources.Load("Sprites/Blank/BlankController");
        this.eyesAnimator.runtimeAnimatorController = (RuntimeAnimatorController)Resources.Load("Sprites/Blank/BlankController");
        this.hairAnimator.runtimeAnimatorController = (RuntimeAnimatorController)Resources.Load("Sprites/Blank/BlankController");
        this.hairBackAnimator.runtimeAnimatorController = (RuntimeAnimatorController)Resources.Load("Sprites/Blank/BlankController");
        this.headAnimator.runtimeAnimatorController = (RuntimeAnimatorController)Resources.Load("Sprites/Blank/BlankController");
        this.chestAnimator.runtimeAnimatorController = (RuntimeAnimatorController)Resources.Load("Sprites/Blank/BlankController");
        this.handsAnimator.runtimeAnimatorController = (RuntimeAnimatorController)Resources.Load("Sprites/Blank/BlankController");
        this.legsAnimator.runtimeAnimatorController = (RuntimeAnimatorController)Resources.Load("Sprites/Blank/BlankController");
        this.feetAnimator.runtimeAnimatorController = (RuntimeAnimatorController)Resources.Load("Sprites/Blank/BlankController");
        this.primaryWeaponAnimator.runtimeAnimatorController = (RuntimeAnimatorController)Resources.Load("Sprites/Blank/BlankController");
        this.secondaryWeaponAnimator.runtimeAnimatorController = (RuntimeAnimatorController)Resources.Load("Sprites/Blank/BlankController");

        this.bodyAnimator.Rebind();
        this.eyesAnimator.Rebind();
        this.hairAnimator.Rebind();
        this.hairBackAnimator.Rebind();
        this.headAnimator.Rebind();
        this.chestAnimator.Rebind();
        this.handsAnimator.Rebind();
        this.legsAnimator.Rebind();
        this.feetAnimator.Rebind();
        this.primaryWeaponAnimator.Rebind();
        this.secondaryWeaponAnimator.Rebind();
        
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// The appearance ids are not reset here, since every character in the list carries its own;
    /// gear ids are, since the list leaves out gear a character does not wear.
    /// </summary>
    public void ClearSlotData()
    {
        Debug.Log("Clearing Slot " + this.slotNumber);
        this.LoadBlanks();
        // With the id at 0, a later Setup call leaves the slot alone until new character data is
        // written.
        this.characterID = 0;
        this.zoneID = 0;
        this.characterName = null;
        this.level = 0;
        this.raceID = 0;
        this.sex = null;
        this.headModelID = 0;
        this.chestModelID = 0;
        this.handsModelID = 0;
        this.legsModelID = 0;
        this.feetModelID = 0;
        this.primaryWeaponModelID = 0;
        this.secondaryWeaponModelID = 0;
        // Only the description is reset here; the button label and mode are changed by
        // EnterCreateMode, which SelectCreate calls right after this.
        this.description.text = "Slot Available";
    }
}
