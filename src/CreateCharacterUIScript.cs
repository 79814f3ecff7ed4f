/*
 * Drives a character creation screen. On start it picks random nationality, mastery, sex and
 * appearance values, and each UI handler then updates that state, rebuilds the profile sentence
 * and reloads the preview sprite animators. Appearance values are integers kept in fields and
 * cycled by left/right buttons, while nationality, mastery and sex are read back from toggles when
 * needed. SetAnimators is where the current state becomes body, hair, gear and weapon controllers,
 * with gear chosen from the nationality field and the mastery toggles. Submit re-checks the name
 * with the server through CommandComm, sends a createcharacter command, and returns to the
 * CharacterSelect scene when the server reports success.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using MiniJSON;
using System.Linq;

/// <summary>
/// MonoBehaviour for the creation scene; the public fields are the scene references that the
/// methods below read and write directly.
/// </summary>
public class CreateCharacterUIScript : MonoBehaviour {

    /// <summary>
    /// Values stored in mode by Allegiance, Mastery and Style, recording which of the three panels
    /// is shown.
    /// </summary>
    const int _allegianceMode = 1;
    const int _masteryMode = 2;
    const int _styleMode = 3;
    /// <summary>
    /// Upper bounds for the appearance indices, which all start at 1; the right/left buttons wrap
    /// between 1 and these values. Hair style 8 has its own colour limit of 2 instead of 5.
    /// </summary>
    const int _skinToneMax = 5;
    const int _eyeColorMax = 4;
    const int _hairStyleMax = 8;
    const int _hairColorMax = 5;
    const int _hairStyle8ColorMax = 2;
    /// <summary>
    /// Direction parameter given to every preview animator, kept in 0..7 by RotateLeft and
    /// RotateRight; it starts at 4.
    /// </summary>
    int facing = 4;
    /// <summary>
    /// Descriptions shown in nationText when the matching nationality is chosen, either by
    /// RandomizeNationality or by the nationality toggle handlers.
    /// </summary>
    string adraiDesc = "The Adari are a small island republic. Located in the tropical Western Sea, the Adari are a seafaring nation, recently allied with the pirate clans. Generally keeping to themselves, the Adari were content to rest in the sun while the mainland squabbled. The invasion of the Li'i changed all that.";
    string gibDesc = "Legend tells that the Gib were once gods themselves who fell from the heavens to worship the god Unum. Centuries ahead of other nations in knowledge, the Gib are master craftsmen who have used their advanced weaponry for generations to hold off the Grand Federation. Now allied with the Thomani, they fight against the juggernaut that is the Li'i.";
    string grandFederalDesc = "The Grand Federation was formed by the Hyperian royal family as it conquered the lands south of Levana. As the Gib and Thomani engage in war against the Li'i, the royals of the Grand Federation figh to take back ancient lands now barely defended by their owners. ";
    string jemaniDesc = "The Jemani were a coven of powerful magic users within the Gib. Their desire to study and master the magic of the old gods put them at odds with other Gib, eventually causing them to leave. Hidden away for generations, the magic unleashed by the Li'i has caused them to reveal themselves to the world. ";
    string liiDesc = "The Li'i were once one of the great human nations. Now, Seventh Li'i has harnessed the magic of his mountaintop capital to imbue his subjects with immense, but corrupted powers. The few Li'i who escaped the corruption were given refuge in the Barbarian Province of the Empire of Santo Thomani, awaiting a chance to reclaim their home.";
    string santoThomaniDesc = "Once a staunch ally of the Li'i, the Thomani now find themselves at war with its mindless hordes. Converts to the one God Unum, they fight alongside the ancient Gib to fight back the powers of Li'i, and rein in the expansive Grand Federation. ";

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
    /// <summary>
    /// Current appearance indices; SetAnimators passes them to HeroTypes to pick controllers, and
    /// Create sends them to the server as the skin, eye and hair IDs.
    /// </summary>
    public int skinTone;
    public int eyeColor;
    public int hairStyle;
    public int hairColor;
    public Toggle animateToggle;
    /// <summary>
    /// Numeric nationality used to choose starting gear: 1 Adari, 2 Li'i, 3 Santo Thomani, 4 Gib, 5
    /// Grand Federation, 6 Jemani. It is written by RandomizeNationality and the nationality
    /// handlers rather than read from the toggles, and uses the same codes as GetNationality.
    /// </summary>
    int nationality;

    // Gear Constants
    //        head(empty), chest, hands(empty), legs feet
      //adari start
    const int _adariMaleChest = 5000;    
    const int _adariMaleLegs = 5002;    
    const int _adariMaleFeet = 5004;    

    const int _adariFemaleChest = 5001;    
    const int _adariFemaleLegs = 5003;    
    const int _adariFemaleFeet = 5005;
    //adari end

    //gibi start
    const int _gibiMaleChest = 5024;    
    const int _gibMaleLegs = 5026;    
    const int _gibMaleFeet = 5028;    

    const int _gibFemaleChest = 5025;    
    const int _gibFemaleLegs = 5027;    
    const int _gibFemaleFeet = 5029;
    //gibi end

    //jemani start
    const int _jemaniMaleChest = 5018;        
    const int _jemaniFemaleChest = 5019;        
    const int _jemaniMaleLegs = 5020;        
    const int _jemaniFemaleLegs = 5021;        
    const int _jemaniMaleFeet = 5022;        
    const int _jemaniFemaleFeet = 5023;
    //jemani end

    //grand fed start
    const int _federalMaleChest = 5006;    
    const int _federalMaleLegs = 5008;    
    const int _federalMaleFeet = 5010;    

    const int _federalFemaleChest = 5007;    
    const int _federalFemaleLegs = 5009;    
    const int _federalFemaleFeet = 5011;
    //grand fed end

    //thomani start
    const int _thomaniMaleChest = 5030;    
    const int _thomaniMaleLegs = 5032;    
    const int _thomaniMaleFeet = 5034;    

    const int _thomaniFemaleChest = 5031;    
    const int _thomaniFemaleLegs = 5033;    
    const int _thomaniFemaleFeet = 5035;
    //thomani end

    //lii start
    const int _liiMaleChest = 5012;    
    const int _liiMaleLegs = 5014;    
    const int _liiMaleFeet = 5016;    

    const int _liiFemaleChest = 5013;    
    const int _liiFemaleLegs = 5015;    
    const int _liiFemaleFeet = 5017;
    //lii end

    //weapons                                      
    const int _startingPrimarySwords = 10000;        
    const int _startingSecondarySwords = 10000;    
    const int _startingPrimaryDarggers = 10003;    
    const int _startingSecondaryDarggers = 10003;    
    const int _startingPrimaryPistol = 10005;    
    const int _startingSecondaryPistol = 10005;    
    const int _startingPrimaryAlchemy = 10000;    
    const int _startingSecondaryAlchemy = 10021;    
    const int _staringCastingStaff = 10007;

    /// <summary>
    /// One of the three mode constants, set together with the panel switch.
    /// </summary>
    public int mode;
    public GameObject allegiancePanel;
    public GameObject masteryPanel;
    public GameObject stylePanel;
    public Button cancelButton;
    public Button allegianceButton;
    public Image allegianceSelected;
    public Button masteryButton;
    public Image masterySelected;
    public Button styleButton;
    public Image styleSelected;
    public Button submitButton;
    public InputField nameInput;
    public Text nameStatusText;
    public Text errorText;
    public Text skinToneText;
    public Text eyeColorText;
    public Text hairStyleText;
    public Text hairColorText;
    public RectTransform safeArea;

    //! Mastery values
    public Toggle swordsToggle;
    public Toggle closeCombatToggle;
    public Toggle marksmanshipToggle;
    public Toggle alchemyToggle;
    public Toggle fireToggle;
    public Toggle darkMagicToggle;

    //! Nationality values
    public Toggle adariToggle;
    public Toggle gibToggle;
    public Toggle grandFedToggle;
    public Toggle jemaniToggle;
    public Toggle liiToggle;
    public Toggle santoThomaniToggle;

    //! Sex values
    public Toggle maleToggle;
    public Toggle femaleToggle;


    public Text nationText;
    public Text profileText;

    public ToggleGroup skill;
    public ToggleGroup nationalityToggleGroup;
    /// <summary>
    /// Result of the last name check; Submit sends the create request only while it is true.
    /// </summary>
    public bool nameAvailable;
    public SpriteRenderer eyeRenderer;

    /// <summary>
    /// Set at the end of Start. Until then CreateProfile skips SetAnimators, and the nationality
    /// and sex handlers do nothing, so the toggles switched on during randomization do not each
    /// reload the preview.
    /// </summary>
    bool startupComplete;

    /// <summary>
    /// Opens on the allegiance panel and randomizes every choice before setting startupComplete, so
    /// the single CreateProfile call afterwards builds the preview from the final random values.
    /// </summary>
    void Start()
    {
        mode = _allegianceMode;
        allegiancePanel.SetActive(true);
        masteryPanel.SetActive(false);
        stylePanel.SetActive(false);
        RandomizeNationality();
        RandomizeSkills();
        RandomizeSex();
        RandomizeSkinTone();
        RandomizeEyeColor();
        RandomizeHairStyle();

        startupComplete = true;
        CreateProfile();
    }

    /// <summary>
    /// Awake runs before Start, so the UI is fitted to the safe area before the first frame is
    /// built.
    /// </summary>
    private void Awake()
    {
        SetSafeArea();
    }

    /// <summary>
    /// Converts Screen.safeArea from pixels into normalized anchors for the safeArea rect. Example:
    /// on a screen 2000 pixels wide with a safe area starting at x 100 and 1800 wide, anchorMin.x
    /// is 100/2000 = 0.05 and anchorMax.x is 1900/2000 = 0.95.
    /// </summary>
    void SetSafeArea()
    {
       Vector2 anchorMin = Screen.safeArea.position;
      Vector2 anchorMax = Screen.safeArea.position + Screen.safeArea.size;
        anchorMin.x /= Screen.width;
        anchorMin.y /= Screen.height;
        anchorMax.x /= Screen.width;
        anchorMax.y /= Screen.height;
        safeArea.anchorMin = anchorMin;
        safeArea.anchorMax = anchorMax;
    }

    void RandomizeNationality()
    {
        // Random.Range with integer bounds excludes the upper one, so nat is 1..5 and the Jemani
        // toggle is never picked here. nat is not the nationality code: nat 2 selects Gib, whose
        // code is 4.
        int nat = Random.Range(1, 6);
        if (nat == 1)
        {
            adariToggle.isOn = true;
            adariToggle.Select();
            nationText.text = adraiDesc;
            nationality = 1;
        }
        else if (nat == 2)
        {
            gibToggle.isOn = true;
            gibToggle.Select();
            nationText.text = gibDesc;
            nationality = 4;
        }
        else if (nat == 3)
        {
            grandFedToggle.isOn = true;
            grandFedToggle.Select();
            nationText.text = grandFederalDesc;
            nationality = 5;
        }
        else if (nat == 4)
        {
            liiToggle.isOn = true;
            liiToggle.Select();
            nationText.text = liiDesc;
            nationality = 2;
        }
        else if (nat == 5)
        {
            santoThomaniToggle.isOn = true;
            santoThomaniToggle.Select();
            nationText.text = santoThomaniDesc;
            nationality = 3;
        }
    }

    void RandomizeSkills()
    {
        // Gives 1..6, one value for each mastery toggle.
        int skl = Random.Range(1, 7);
        if (skl == 1)
        {
            swordsToggle.isOn = true;
        }
        else if (skl == 2)
        {
            closeCombatToggle.isOn = true;
        }
        else if (skl == 3)
        {
            marksmanshipToggle.isOn = true;
        }
        else if (skl == 4)
        {
            alchemyToggle.isOn = true;
        }
        else if (skl == 5)
        {
            fireToggle.isOn = true;
        }
        else if (skl == 6)
        {
            darkMagicToggle.isOn = true;
        }
    }

    void RandomizeSex()
    {
        // Range(0, 3) returns 0, 1 or 2, so male comes up for one of the three values and female
        // for the other two.
        if (Random.Range(0, 3) == 1)
        {
            maleToggle.isOn = true;
        }
        else
        {
            femaleToggle.isOn = true;
        }
    }

    void RandomizeSkinTone()
    {
        skinTone = Random.Range(1, 6);
        skinToneText.text = skinTone.ToString();
    }

    void RandomizeEyeColor()
    {
        eyeColor = Random.Range(1, 5);
        eyeColorText.text = eyeColor.ToString();
    }

    void RandomizeHairStyle()
    {
        // Style is 1..8; style 8 gets colour 1..2 and every other style 1..5, matching the limits
        // the hair buttons enforce.
        hairStyle = Random.Range(1, 9);
        if (hairStyle == 8)
        {
            hairColor = Random.Range(1, 3);
        }
        else
        {
            hairColor = Random.Range(1, 6);
        }
        hairStyleText.text = hairStyle.ToString();
        hairColorText.text = hairColor.ToString();
    }

    /// <summary>
    /// Phrase for the profile sentence, taken from the first nationality toggle found on; with none
    /// on it logs an error and returns an empty string.
    /// </summary>
    string GetNationalityText()
    {
        if (adariToggle.isOn)
        {
            return "tropical Adari Republic";
        }
        else if (gibToggle.isOn)
        {
            return "ancient Gibbish clans";
        }
        else if (grandFedToggle.isOn)
        {
            return "elite Grand Federation";
        }
        else if (jemaniToggle.isOn)
        {
            return "reclusive Jemani";
        }
        else if (liiToggle.isOn)
        {
            return "corrupted Empire of Li'i";
        }
        else if (santoThomaniToggle.isOn)
        {
            return "mighty Empire of Santo Thomani";
        }
        else
        {
            Debug.LogError("CreateCharacterUIScript.GetNationality() Error: no valid nationality returned.");
            return "";
        }
    }

    /// <summary>
    /// Checks the toggles in the same order as GetNationalityText but returns the numeric code that
    /// Create sends as raceid. With no toggle on it logs an error and falls back to 1.
    /// </summary>
    int GetNationality()
    {
        if (adariToggle.isOn)
        {
            return 1;
        }
        else if (gibToggle.isOn)
        {
            return 4;
        }
        else if (grandFedToggle.isOn)
        {
            return 5;
        }
        else if (jemaniToggle.isOn)
        {
            return 6;
        }
        else if (liiToggle.isOn)
        {
            return 2;
        }
        else if (santoThomaniToggle.isOn)
        {
            return 3;
        }
        else
        {
            Debug.LogError("CreateCharacterUIScript.GetNationality() Error: no valid nationality returned.");
            return 1;
        }
    }

    /// <summary>
    /// Wording for the profile sentence; empty when no mastery toggle is on.
    /// </summary>
    string GetSkillText()
    {
        if (swordsToggle.isOn)
        {
            return "swordsmanship";
        }
        else if (closeCombatToggle.isOn)
        {
            return "close combat";
        }
        else if (marksmanshipToggle.isOn)
        {
            return "marksmanship";
        }
        else if (alchemyToggle.isOn)
        {
            return "the arts of alchemy";
        }
        else if (fireToggle.isOn)
        {
            return "fire magic";
        }
        else if (darkMagicToggle.isOn)
        {
            return "the forbidden magics";
        }
        else
        {
            Debug.LogError("CreateCharacterUIScript.GetSkillText() Error: no valid skill returned.");
            return "";
        }
    }

    /// <summary>
    /// Skill key sent by Create; falls back to swords when no mastery toggle is on.
    /// </summary>
    string GetSkill()
    {
        if (swordsToggle.isOn)
        {
            return "swords";
        }
        else if (closeCombatToggle.isOn)
        {
            return "closeCombat";
        }
        else if (marksmanshipToggle.isOn)
        {
            return "marksmanship";
        }
        else if (alchemyToggle.isOn)
        {
            return "alchemy";
        }
        else if (fireToggle.isOn)
        {
            return "fire";
        }
        else if (darkMagicToggle.isOn)
        {
            return "darkMagic";
        }
        else
        {
            Debug.Log("CreateCharacterUIScript->GetSkill() Error: no valid skill returned.");
            return "swords";
        }
    }

    /// <summary>
    /// Sex code used by the HeroTypes lookups, GetStartingGear and the create request; anything
    /// other than the male toggle being on counts as female.
    /// </summary>
    string GetSex()
    {
        if (maleToggle.isOn)
        {
            return "m";
        }
        else
        {
            return "f";
        }
    }

    string GetSexFull()
    {
        if (maleToggle.isOn)
        {
            return "Male";
        }
        else
        {
            return "Female";
        }
    }

    /// <summary>
    /// Rebuilds the one-line profile from the name input, mastery and nationality. Example: an
    /// empty name with the fire toggle and Gib gives ", a budding master of fire magic hailing from
    /// the ancient Gibbish clans."
    /// </summary>
    public void CreateProfile()
    {
        if (startupComplete)
            SetAnimators();

        var concept = nameInput.text + ", a budding master of " + GetSkillText() + " hailing from the " + GetNationalityText() + ".";
        profileText.text = concept;        
    }

    /// <summary>
    /// Reloads every preview layer from the current state: body, eyes and hair controllers come
    /// from HeroTypes by sex and appearance indices, and gear and weapons from SetGear. The
    /// appearance, rotation and animation handlers all end here.
    /// </summary>
    void SetAnimators()
    {            
        bodyAnimator.runtimeAnimatorController = HeroTypes.GetHeroAnim(GetSex(), skinTone);
        eyesAnimator.runtimeAnimatorController = HeroTypes.GetEyesAnim(GetSex(), eyeColor);
        hairAnimator.runtimeAnimatorController = HeroTypes.GetHairAnim(GetSex(), hairStyle, hairColor);
        hairBackAnimator.runtimeAnimatorController = HeroTypes.GetHairBackAnim(GetSex(), hairStyle, hairColor);

        // Rebind after swapping controllers so each animator restarts on its new controller before
        // the parameters below are set.
        bodyAnimator.Rebind();
        eyesAnimator.Rebind();
        hairAnimator.Rebind();
        hairBackAnimator.Rebind();

        SetGear();

        // All eleven animators get the same facing and Moving values so the layers stay in step;
        // Moving follows the animate toggle.
        bodyAnimator.SetInteger("Direction", facing);
        eyesAnimator.SetInteger("Direction", facing);
        hairAnimator.SetInteger("Direction", facing);
        hairBackAnimator.SetInteger("Direction", facing);
        chestAnimator.SetInteger("Direction", facing);
        legsAnimator.SetInteger("Direction", facing);
        headAnimator.SetInteger("Direction", facing);
        handsAnimator.SetInteger("Direction", facing);
        feetAnimator.SetInteger("Direction", facing);
        primaryWeaponAnimator.SetInteger("Direction", facing);
        secondaryWeaponAnimator.SetInteger("Direction", facing);

        bodyAnimator.SetBool("Moving", animateToggle.isOn);
        eyesAnimator.SetBool("Moving", animateToggle.isOn);
        hairAnimator.SetBool("Moving", animateToggle.isOn);
        hairBackAnimator.SetBool("Moving", animateToggle.isOn);
        chestAnimator.SetBool("Moving", animateToggle.isOn);
        legsAnimator.SetBool("Moving", animateToggle.isOn);
        headAnimator.SetBool("Moving", animateToggle.isOn);
        handsAnimator.SetBool("Moving", animateToggle.isOn);
        feetAnimator.SetBool("Moving", animateToggle.isOn);
        primaryWeaponAnimator.SetBool("Moving", animateToggle.isOn);
        secondaryWeaponAnimator.SetBool("Moving", animateToggle.isOn);

        // The coroutine is started by name, so the method must keep the name FreeAssets.
        StartCoroutine("FreeAssets");
    }

    /// <summary>
    /// Asks Unity to unload assets that nothing references any more after the controller swap, then
    /// ends after one frame.
    /// </summary>
    IEnumerator FreeAssets()
    {
        Resources.UnloadUnusedAssets();
        yield return null;
    }

    void SetGear()
    {
        // Note all formatting is defind for "head, chest, hands, legs, feet"
        var gearIDs = GetStartingGear();
        // Each controller is loaded from a folder named after the item ID, with the file named ID
        // plus "Controller"; ID 5000 loads Sprites/Gear/5000/5000Controller. Head and hands are ID
        // 0 in every gear set GetStartingGear returns.
        headAnimator.runtimeAnimatorController = (RuntimeAnimatorController)Resources.Load("Sprites/Gear/" + gearIDs[0].ToString() + "/" + gearIDs[0].ToString() + "Controller");
        chestAnimator.runtimeAnimatorController = (RuntimeAnimatorController)Resources.Load("Sprites/Gear/" + gearIDs[1].ToString() + "/" + gearIDs[1].ToString() + "Controller");
        handsAnimator.runtimeAnimatorController = (RuntimeAnimatorController)Resources.Load("Sprites/Gear/" + gearIDs[2].ToString() + "/" + gearIDs[2].ToString() + "Controller");
        legsAnimator.runtimeAnimatorController = (RuntimeAnimatorController)Resources.Load("Sprites/Gear/" + gearIDs[3].ToString() + "/" + gearIDs[3].ToString() + "Controller");
        feetAnimator.runtimeAnimatorController = (RuntimeAnimatorController)Resources.Load("Sprites/Gear/" + gearIDs[4].ToString() + "/" + gearIDs[4].ToString() + "Controller");
        // Indices 5 and 6 are the two weapon IDs appended by GetStartingGear, and they load from
        // Sprites/Weapons instead of Sprites/Gear.
        primaryWeaponAnimator.runtimeAnimatorController = (RuntimeAnimatorController)Resources.Load("Sprites/Weapons/" + gearIDs[5].ToString() + "/" + gearIDs[5].ToString() + "Controller");
        secondaryWeaponAnimator.runtimeAnimatorController = (RuntimeAnimatorController)Resources.Load("Sprites/Weapons/" + gearIDs[6].ToString() + "/" + gearIDs[6].ToString() + "Controller");

        headAnimator.Rebind();
        chestAnimator.Rebind();
        handsAnimator.Rebind();
        legsAnimator.Rebind();
        feetAnimator.Rebind();
        primaryWeaponAnimator.Rebind();
        secondaryWeaponAnimator.Rebind();

        Debug.Log("Setting gear to: ");
        foreach(var d in gearIDs)
        {
            Debug.Log("Item " + d.ToString());
        }
    }

    /// <summary>
    /// Builds a seven-entry array of head, chest, hands, legs and feet for the nationality field
    /// and sex, followed by the primary and secondary weapon. Example: nationality 4 (Gib), female,
    /// swords gives 0, 5025, 0, 5027, 5029, 10000, 10000.
    /// </summary>
    int[] GetStartingGear()
    {
        int[] weaponIDs = GetStartingWeapons();
        switch (nationality)
        {       
            //adari
            case 1:
                if (GetSex() == "m")
                {                    
                    return new int[] { 0, _adariMaleChest, 0, _adariMaleLegs, _adariMaleFeet }.Concat(weaponIDs).ToArray();        
                }
                else
                {                    
                    return new int[] { 0, _adariFemaleChest, 0, _adariFemaleLegs, _adariFemaleFeet }.Concat(weaponIDs).ToArray();
                        
                }

            //gib
            case 4:
                if (GetSex() == "m")
                {
                    return new int[] { 0, _gibiMaleChest, 0, _gibMaleLegs, _gibMaleFeet }.Concat(weaponIDs).ToArray();
                }
                else
                {
                    return new int[] { 0, _gibFemaleChest, 0, _gibFemaleLegs, _gibFemaleFeet }.Concat(weaponIDs).ToArray();
                }
            
            //jemani
            case 6:
                if (GetSex() == "m")
                {
                    return new int[] { 0, _jemaniMaleChest, 0, _jemaniMaleLegs, _jemaniMaleFeet }.Concat(weaponIDs).ToArray();
                }
                else
                {
                    return new int[] { 0, _jemaniFemaleChest, 0, _jemaniFemaleLegs, _jemaniFemaleFeet }.Concat(weaponIDs).ToArray();
                }

            //grand fed
            case 5:
                if (GetSex() == "m")
                {
                    return new int[] { 0, _federalMaleChest, 0, _federalMaleLegs, _federalMaleFeet }.Concat(weaponIDs).ToArray();
                }
                else
                {
                    return new int[] { 0, _federalFemaleChest, 0, _federalFemaleLegs, _federalFemaleFeet }.Concat(weaponIDs).ToArray();
                }

            //santo thomani
            case 3:
                if (GetSex() == "m")
                {
                    return new int[] { 0, _thomaniMaleChest, 0, _thomaniMaleLegs, _thomaniMaleFeet }.Concat(weaponIDs).ToArray();
                }
                else
                {
                    return new int[] { 0, _thomaniFemaleChest, 0, _thomaniFemaleLegs, _thomaniFemaleFeet }.Concat(weaponIDs).ToArray();
                }

            //lii
            case 2:
                if (GetSex() == "m")
                {
                    return new int[] { 0, _liiMaleChest, 0, _liiMaleLegs, _liiMaleFeet }.Concat(weaponIDs).ToArray();
                }
                else
                {
                    return new int[] { 0, _liiFemaleChest, 0, _liiFemaleLegs, _liiFemaleFeet }.Concat(weaponIDs).ToArray();
                }

            // An unknown nationality gives an array of eight zeros, so every slot SetGear reads
            // holds ID 0.
            default:
                return new int[8];
        }                
    }                 

    /// <summary>
    /// Chooses the weapon pair from the first mastery toggle found on. Fire and dark magic share
    /// the casting staff with secondary ID 0; with no toggle on both IDs are 0.
    /// </summary>
    int[] GetStartingWeapons()
    {
        if (swordsToggle.isOn)
        {
            return new int[] { _startingPrimarySwords, _startingSecondarySwords };
        }
        else if (closeCombatToggle.isOn)
        {
            return new int[] { _startingPrimaryDarggers, _startingSecondaryDarggers };
        }
        else if (marksmanshipToggle.isOn)
        {
            return new int[] { _startingPrimaryPistol, _startingSecondaryPistol };
        }
        else if (alchemyToggle.isOn)
        {
            return new int[] { _startingPrimaryAlchemy, _startingSecondaryAlchemy };
        }
        else if (fireToggle.isOn)
        {
            return new int[] { _staringCastingStaff, 0 };
        }
        else if (darkMagicToggle.isOn)
        {
            return new int[] { _staringCastingStaff, 0 };
        }
        else
        {
            Debug.Log("CreateCharacterUIScript->GetSkillText() Error: no valid skill returned.");
            return new int[2];
        }
    }

    /// <summary>
    /// Name-change handler: refreshes the profile once start-up is done, and on every call checks
    /// the name, which sends a server request for any non-empty name.
    /// </summary>
    public void UpdateName()
    {
        if (startupComplete)
        {
            CreateProfile();
        }
        CheckName();
    }

    /// <summary>
    /// Sex toggle handler; reloading the preview is enough because SetAnimators and SetGear read
    /// the sex through GetSex.
    /// </summary>
    public void ToggleSex()
    {
        if (startupComplete)
        {
            SetAnimators();  
        }
    }    

    /// <summary>
    /// Steps skin tone up and wraps, so 5 goes to 1. Unlike CreateProfile, this calls SetAnimators
    /// without checking startupComplete.
    /// </summary>
    public void SkinToneRight()
    {
        if (skinTone + 1 > _skinToneMax)
        {
            skinTone = 1;
        }
        else
        {
            skinTone++;
        }
        SetAnimators();
        skinToneText.text = skinTone.ToString();
    }

    /// <summary>
    /// Steps skin tone down and wraps, so 1 goes to 5.
    /// </summary>
    public void SkinToneLeft()
    {
        if (skinTone - 1 < 1)
        {
            skinTone = _skinToneMax;
        }
        else
        {
            skinTone--;
        }
        SetAnimators();
        skinToneText.text = skinTone.ToString();
    }

        /// <summary>
        /// Eye colour cycles through 1..4 the same way, so 4 goes to 1.
        /// </summary>
        public void EyeColorRight()
    {
        if (eyeColor + 1 > _eyeColorMax)
        {
            eyeColor = 1;
        }
        else
        {
            eyeColor++;
        }
        SetAnimators();
        eyeColorText.text = eyeColor.ToString();
    }

    /// <summary>
    /// Steps eye colour down, wrapping 1 to 4.
    /// </summary>
    public void EyeColorLeft()
    {
        if (eyeColor - 1 < 1)
        {
            eyeColor = _eyeColorMax;
        }
        else
        {
            eyeColor--;
        }
        SetAnimators();
        eyeColorText.text = eyeColor.ToString();
    }

    /// <summary>
    /// Cycles styles 1..8. Landing on style 8 clamps the colour to 2, because that style has only
    /// two colours: style 7 with colour 4 becomes style 8 with colour 2. Leaving style 8 keeps the
    /// colour, which is within 1..5 for every other style.
    /// </summary>
    public void HairStyleRight()
    {
        if (hairStyle + 1 > _hairStyleMax)
        {
            hairStyle = 1;
        }
        else
        {
            hairStyle++;
        }
        if (hairStyle == _hairStyleMax && hairColor > _hairStyle8ColorMax)
        {
            hairColor = _hairStyle8ColorMax;
            hairColorText.text = hairColor.ToString();
        }
        SetAnimators();
        hairStyleText.text = hairStyle.ToString();        
    }

    /// <summary>
    /// Wrapping left from style 1 also lands on style 8, so the same clamp is needed here.
    /// </summary>
    public void HairStyleLeft()
    {
        if (hairStyle - 1 < 1)
        {
            hairStyle = _hairStyleMax;
        }
        else
        {
            hairStyle--;
        }
        if (hairStyle == _hairStyleMax && hairColor > _hairStyle8ColorMax)
        {
            hairColor = _hairStyle8ColorMax;
            hairColorText.text = hairColor.ToString();
        }
        SetAnimators();
        hairStyleText.text = hairStyle.ToString();
    }

    /// <summary>
    /// The colour range depends on the current style: 1..2 for style 8 and 1..5 otherwise. Example:
    /// style 8 with colour 2 goes to 1, and style 3 with colour 2 goes to 3.
    /// </summary>
    public void HairColorRight()
    {
        if (hairStyle == _hairStyleMax)
        {
            if (hairColor + 1 > _hairStyle8ColorMax)
            {
                hairColor = 1;            
            }
            else
            {
                hairColor++; 
            }
        }
        else
        {
            if (hairColor + 1 > _hairColorMax)
            {
                hairColor = 1;
            }
            else
            {
                hairColor++;
            }
        }
        SetAnimators();
        hairColorText.text = hairColor.ToString();        
    }

    /// <summary>
    /// Steps down and wraps from 1 to the top of the current style's range, which is 2 for style 8
    /// and 5 otherwise.
    /// </summary>
    public void HairColorLeft()
    {
        if (hairStyle == _hairStyleMax)
        {
            if (hairColor - 1 < 1)
            {
                hairColor = _hairStyle8ColorMax;
            }
            else
            {
                hairColor--;
            }
        }
        else
        {
            if (hairColor - 1 < 1)
            {
                hairColor = _hairColorMax;
            }
            else
            {
                hairColor--;
            }
        }
        SetAnimators();
        hairColorText.text = hairColor.ToString();        
    }

    /// <summary>
    /// Raises facing by one and wraps 7 back to 0.
    /// </summary>
    public void RotateLeft()
    {
        if (facing + 1 > 7)
        {
            facing = 0;
        }
        else
        {
            facing++;
        }
        SetAnimators();
    }

    /// <summary>
    /// Lowers facing by one and wraps 0 to 7.
    /// </summary>
    public void RotateRight()
    {
        if (facing - 1 < 0)
        {
            facing = 7;
        }
        else
        {
            facing--;
        }
        SetAnimators();
    }

    /// <summary>
    /// SetAnimators reads the animate toggle itself, so re-running it is all this handler needs to
    /// do.
    /// </summary>
    public void ToggleAnimation()
    {
        SetAnimators();
    }

    /// <summary>
    /// A non-empty name is trimmed, written back into the input and sent to the server; an empty
    /// one is marked Blank and unavailable without any request.
    /// </summary>
    void CheckName()
    {
        if (nameInput.text.Length > 0)
        {
            nameInput.text = nameInput.text.Trim();
            Check(nameInput.text);
        }
        else
        {
            nameStatusText.color = Color.red;
            nameStatusText.text = "Blank";
            nameAvailable = false;
        }
    }

    //---------------------------------------------------------------
    // Network Code
    //---------------------------------------------------------------
    void Check(string name)
    {
        // Sends {command: checkname, name} as JSON and blocks on CommandComm.WriteAndRead for the
        // reply. If anything throws, the exception is only logged and nameAvailable keeps its
        // previous value.
        var command = new Dictionary<string, object>();
        command.Add("command", "checkname");
        command.Add("name", name);
        string s = Json.Serialize(command);
        try
        {
            string r = CommandComm.WriteAndRead(s);
            ProcessCheck(r);
        }
        catch (System.Exception e)
        {
            Debug.Log("CreateCharacterUIScript->Check Read/Write Exception: " + e);
        }
    }

    void ProcessCheck(string s)
    {
        // The reply must be a bare JSON true or false; any other shape makes the cast throw, and
        // the try in Check catches it because ProcessCheck runs inside that block.
        nameAvailable = (bool)Json.Deserialize(s);
        if (nameAvailable)
        {
            nameStatusText.text = "OK";
            nameStatusText.color = Color.green;
            // An available name clears any earlier error message.
            errorText.text = "";        
        }
        else
        {
            nameStatusText.text = "Taken";
            nameStatusText.color = Color.red;
        }
    }

    void Create()
    {
        // Collects the final choices for the createcharacter command. Nationality and sex are read
        // from the toggles here, and raceid uses the GetNationality codes. Errors in the exchange
        // or in ProcessCreate are caught and shown as a generic retry message.
        string name = nameInput.text;                       //! Character name        
        int nationality = GetNationality();                 //! Character birthnation        
        string sex = GetSex();                              //! Character sex        
        string skill = GetSkill();                          //! Starting class        
        var createJson = new Dictionary<string, object>();
        createJson.Add("command", "createcharacter");
        createJson.Add("name", name);
        createJson.Add("raceid", nationality);
        createJson.Add("sex", sex);
        createJson.Add("skill", skill);        
        createJson.Add("skinToneID", skinTone);
        createJson.Add("eyeColorID", eyeColor);
        createJson.Add("hairStyleID", hairStyle);
        createJson.Add("hairColorID", hairColor);
        string s = Json.Serialize(createJson);
        Debug.Log("Asking server to create: " + s);
        try
        {
            string r = CommandComm.WriteAndRead(s);
            ProcessCreate(r);
        }
        catch (System.Exception e)
        {
            Debug.Log("CreateCharacterUIScript->Check Read/Write Exception: " + e);
            errorText.color = Color.red;
            errorText.text = "Character could not be created. Please try again.";
        }
    }

    void ProcessCreate(string s)
    {
        bool success = false;
        string reason = "";
        Debug.Log("Create Character resonse from server: " + s);
        // Expects a JSON object whose values are objects holding success and reason; when there
        // are several, the last one read decides. A reply that is not an object makes the loop
        // throw, which the try in Create catches.
        var json = Json.Deserialize(s) as Dictionary<string, object>;
        foreach (KeyValuePair<string, object> g in json)
        {
            var t = (Dictionary<string, object>)g.Value;
            success = (bool)t["success"];
            reason = (string)t["reason"];
        }

        if (success)
        {
            // On success the scene changes to character selection; otherwise the server's reason
            // is shown in errorText.
            SceneManager.LoadScene("CharacterSelect");
        }
        else
        {
            errorText.text = reason;
        }
    }

    /// <summary>
    /// Nationality toggle handler. Like the five below it, it acts only after start-up and only
    /// while its own toggle is on, so a call for a toggle turning off changes nothing. It sets the
    /// description and nationality code, then refreshes the profile and preview.
    /// </summary>
    public void Adari()
    {
        if (startupComplete && adariToggle.isOn)
        {
            nationText.text = adraiDesc;
            nationality = 1;
            CreateProfile();
        }
    }   

    public void Gib()
    {
        if (startupComplete && gibToggle.isOn)
        {
            nationText.text = gibDesc;
            nationality = 4;
            CreateProfile();
        }
    }

    public void GrandFederal()
    {
        if (startupComplete && grandFedToggle.isOn)
        {
            nationText.text = grandFederalDesc;
            nationality = 5;
            CreateProfile();
        }
    }

    public void Jemani()
    {
        if (startupComplete && jemaniToggle.isOn)
        {
            nationText.text = jemaniDesc;
            nationality = 6;
            CreateProfile();
        }
    }

    public void Lii()
    {
        if (startupComplete && liiToggle.isOn)
        {
            nationText.text = liiDesc;
            nationality = 2;
            CreateProfile();
        }
    }

    public void SantoThomani()
    {
        if (startupComplete && santoThomaniToggle.isOn)
        {
            nationText.text = santoThomaniDesc;
            nationality = 3;
            CreateProfile();
        }
    }    

    /// <summary>
    /// Leaves for character selection without sending anything to the server.
    /// </summary>
    public void Cancel()
    {        
        SceneManager.LoadScene("CharacterSelect");
    }

    /// <summary>
    /// Panel switcher: shows the allegiance panel and its selection marker and hides the other two;
    /// Mastery and Style do the same for their panels.
    /// </summary>
    public void Allegiance()
    {
        mode = _allegianceMode;
        allegiancePanel.SetActive(true);
        allegianceSelected.gameObject.SetActive(true);
        masteryPanel.SetActive(false);
        masterySelected.gameObject.SetActive(false);
        stylePanel.SetActive(false);
        styleSelected.gameObject.SetActive(false);
    }

    public void Mastery()
    {
        mode = _masteryMode;
        allegiancePanel.SetActive(false);
        allegianceSelected.gameObject.SetActive(false);
        masteryPanel.SetActive(true);
        masterySelected.gameObject.SetActive(true);
        stylePanel.SetActive(false);
        styleSelected.gameObject.SetActive(false);
    }

    public void Style()
    {
        mode = _styleMode;
        allegiancePanel.SetActive(false);
        allegianceSelected.gameObject.SetActive(false);
        masteryPanel.SetActive(false);
        masterySelected.gameObject.SetActive(false);
        stylePanel.SetActive(true);
        styleSelected.gameObject.SetActive(true);
    }

    public void Submit()
    {
        // Runs a fresh name check first so nameAvailable reflects the current text before the
        // create request is sent. The two error branches tell an empty name apart from a taken or
        // unchecked one.
        CheckName();
        if (nameAvailable)
        {
            errorText.color = Color.white;
            errorText.text = "Creating...";
         
            Create();         
        }
        else if (nameInput.text.Length < 1)
        {
            errorText.color = Color.red;
            errorText.text = "Your character's name cannot be blank";
        }
        else
        {
            errorText.color = Color.red;
            errorText.text = nameInput.text + " is taken, you must choose a different name. Sorry.";
        }
    }
}
