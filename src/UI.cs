/*
 * Builds and drives the game's on-screen interface from one scene-wide MonoBehaviour that other
 * scripts reach through the static current. Awake fits the safe-area rect and creates the input
 * action set. Start subscribes the UI hotkeys, cancel and six spell-cast actions, then calls
 * SetControls, which picks the touch or mouse spell bar and the matching hotkey icon sprites. Most
 * panels open and close through toggle methods that also hide the main menu and switch the Player
 * action map off while the panel is open and back on when it closes, and the spell-cast handlers
 * refuse to act while AnyWindowOpen reports a window. Each frame, Update fades the alert text and
 * gives the first queued slide-in alert its turn, while OnGUI keeps the target panel in step with
 * the hero's selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Controls;
using UnityEngine.InputSystem.DualShock;
using UnityEngine.InputSystem.EnhancedTouch;
using Touch = UnityEngine.InputSystem.EnhancedTouch.Touch;

public class UI : MonoBehaviour
{

    /// <summary>
    /// Assigned in Awake, so the last UI to wake is the one every caller reaches;
    /// SetTouchSBFromPercent also reads canvasScaler through it rather than through this.
    /// </summary>
    public static UI current;
    /// <summary>
    /// Action wrapper created in Awake. Its UI map follows this component's enabled state, while
    /// its Player map is switched off and on by the panel toggles.
    /// </summary>
    public Controls controls;

    /// <summary>
    /// Taken by every method here that reads or changes slideInAlerts, so adding, removing and
    /// showing alerts never interleave on the list.
    /// </summary>
    private readonly object _slideInAlertsLock = new object();

    /// <summary>
    /// Both values are set in SetTouchSBFromPercent: touchSBYMax is the touch spell bar size in
    /// canvas units and touchSBXMax is its negation, used for the x offset and the width.
    /// </summary>
    public float touchSBXMax;
    public float touchSBYMax;
    /// <summary>
    /// Fraction of the safe area height given to the touch spell bar, saved under the
    /// "touchsbpercent" preference; 0.5 when nothing has been saved yet.
    /// </summary>
    public float touchSBPercent;

    /// <summary>
    /// Stretched by SetSafeArea so its anchors match Screen.safeArea.
    /// </summary>
    public RectTransform safeArea;
    public GameObject canvas;
    public GameObject mainMenu;
    public GameObject spellAssignmentMapper;

    public GameObject spellChoserPanel;
    public GameObject skillPointsPanel;
    public GameObject targetPanel;
    public GameObject developerMenu;
    public GameObject mouseSpellBar;
    public GameObject touchSpellBar;
    public GameObject touchTargetNearestPanel;

    public GameObject transportPanel;
    public GameObject playersPanel;

    /// <summary>
    /// One-line alert: Alert sets its alpha to 1 and Update fades it, hiding the object once alpha
    /// is at or below 0.01.
    /// </summary>
    public Text alertText;

    /// <summary>
    /// Each of these six buttons carries a SpellButtonUIScript that SetupSpellBars initialises.
    /// </summary>
    public GameObject mouseSpellBarButton1;
    public GameObject mouseSpellBarButton2;
    public GameObject mouseSpellBarButton3;
    public GameObject mouseSpellBarButton4;
    public GameObject mouseSpellBarButton5;
    public GameObject mouseSpellBarButton6;

    /// <summary>
    /// Hotkey badges; the Set...SpellIcons methods choose their sprites and whether they show.
    /// </summary>
    public GameObject mouseSpellBarButton1HotKeyIcon;
    public GameObject mouseSpellBarButton2HotKeyIcon;
    public GameObject mouseSpellBarButton3HotKeyIcon;
    public GameObject mouseSpellBarButton4HotKeyIcon;
    public GameObject mouseSpellBarButton5HotKeyIcon;
    public GameObject mouseSpellBarButton6HotKeyIcon;

    public GameObject touchSpellBarButton1;
    public GameObject touchSpellBarButton2;
    public GameObject touchSpellBarButton3;
    public GameObject touchSpellBarButton4;
    public GameObject touchSpellBarButton5;
    public GameObject touchSpellBarButton6;

    public GameObject touchSpellBarButton1HotKeyIcon;
    public GameObject touchSpellBarButton2HotKeyIcon;
    public GameObject touchSpellBarButton3HotKeyIcon;
    public GameObject touchSpellBarButton4HotKeyIcon;
    public GameObject touchSpellBarButton5HotKeyIcon;
    public GameObject touchSpellBarButton6HotKeyIcon;

    /// <summary>
    /// Used both as the template that PromptPartyInvitation clones and as an object whose own
    /// active state AnyWindowOpen checks.
    /// </summary>
    public GameObject partyInvitePrompt;
    public GameObject promptsParent;
    public GameObject partyManager;
    public GameObject instanceManager;
    public GameObject instancePartyMemberJoin;
    public GameObject instanceDifficultyUI;
    public GameObject currentInstancePanel;
    public GameObject deathPanel;

    /// <summary>
    /// Its reference resolution width is divided by the screen width in SetTouchSBFromPercent to
    /// turn pixels into canvas units.
    /// </summary>
    public CanvasScaler canvasScaler;

    public Image touchBox;
    public Slider touchBoxSizeSlider;
    public GameObject optionsPanel;

    public Slider touchSBSizeSlider;
    public GridLayoutGroup touchSBGrid;
    public RectTransform touchSBRect;
    public RectTransform touchTargetNearestRect;

    public GameObject inventoryPanel;
    public GameObject characterPanel;
    public GameObject itemChooser;
    public GameObject touchStick;

    /// <summary>
    /// Layers of the character preview; UpdateCharacterPreviews copies the hero's controllers onto
    /// each of them.
    /// </summary>
    public Animator skinAnimator;
    public Animator eyesAnimator;
    public Animator hairFrontAnimator;
    public Animator hairBackAnimator;
    public Animator headAnimator;
    public Animator chestAnimator;
    public Animator handsAnimator;
    public Animator legsAnimator;
    public Animator feetAnimator;
    public Animator primaryWeaponAnimator;
    public Animator secondaryWeaponAnimator;
    public GameObject storePanel;
    public GameObject bankPanel;
    public GameObject conversationPanel;
    public GameObject slideInAlertPrefab;
    public bool slideInAlertActive = false;
    public GameObject questPanel;
    public GameObject introScreenPanel;
    public GameObject treasureDigPanel;
    public GameObject treasurePanel;
    public GameObject miniMapPanel;

    public CanvasScaler scaler;
    /// <summary>
    /// Static so any script can read the control mode; SetControls only ever sets it to true.
    /// </summary>
    public static bool touchControls;

    public bool isDSController = false;
    /// <summary>
    /// Sprites for spell slots 1 to 6, in that order, for each controller family.
    /// </summary>
    public Sprite xboxASprite;
    public Sprite xboxBSprite;
    public Sprite xboxXSprite;
    public Sprite xboxYSprite;
    public Sprite xboxLBSprite;
    public Sprite xboxRBSprite;
    public Sprite psXSprite;
    public Sprite psOSprite;
    public Sprite psSquareSprite;
    public Sprite psTriangleSprite;
    public Sprite psL1Sprite;
    public Sprite psR1Sprite;
    public Sprite keyboard1Sprite;
    public Sprite keyboard2Sprite;
    public Sprite keyboard3Sprite;
    public Sprite keyboard4Sprite;
    public Sprite keyboard5Sprite;
    public Sprite keyboard6Sprite;

    /// <summary>
    /// Queue of instantiated slide-in alerts: index 0 is the one shown, later ones wait until
    /// RemoveSlideInAlert takes earlier ones out.
    /// </summary>
    private List<GameObject> slideInAlerts = new List<GameObject>();

    public GameObject waypointBeaconPrefab;
    /// <summary>
    /// The single live beacon; SetWaypointBeacon destroys the previous one before creating the
    /// next.
    /// </summary>
    public GameObject waypointBeacon;

    private Hero hero;
    /// <summary>
    /// Both flags are recomputed from Gamepad.all on every SetControls call.
    /// </summary>
    private bool anyPhysicalGamePads;
    private bool anyOnScreenGamePads;



    /// <summary>
    /// Awake runs before OnEnable and Start, so current is set and controls exists before OnEnable
    /// enables the UI map.
    /// </summary>
    void Awake()
    {
        current = this;

        // Done once here; a later change of screen size or orientation is not reapplied by this
        // class.
        SetSafeArea();

        controls = new Controls();

    }

    void OnEnable()
    {

        // Only the UI map follows this component; the Player map is left to the toggles.
        controls.UI.Enable();

    }
    void OnDisable()
    {

        controls.UI.Disable();

    }

    void OnDestroy()
    {
        // Disables every map and disposes the action asset, so no callback subscribed in Start can
        // fire after this object is gone.
        controls.Disable();
        controls.Dispose();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Sized before SetControls decides which bar is visible, so the touch bar already has its
        // layout when it is shown.
        SetInitialTouchSBSize();
        hero = Hero.current;

        // Hidden until OnGUI finds a selected object.
        targetPanel.SetActive(false);

        SetControls();


        // The lambdas drop the callback context; each handler returns early while the players
        // panel is open.
        controls.UI.SpellAssignmentUI.performed += ctx => ToggleSpellAssignmentUIFromHotKey();
        controls.UI.SkillPointsUI.performed += ctx => ToggleSkillPointsUIFromHotKey();
        controls.UI.InventoryUI.performed += ctx => ToggleInventoryUIFromHotKey();
        controls.UI.CharacterUI.performed += ctx => ToggleCharacterUIFromHotKey();
        controls.UI.QuestUI.performed += ctx => ToggleQuestUIFromHotKey();
        controls.UI.ZoneUI.performed += ctx => ToggleZoneUIFromHotKey();
        // Subscribed directly because UICancel needs the context to see which control fired.
        controls.UI.Cancel.performed += UICancel;

        // These belong to the Player map, so they stop firing whenever a toggle disables that map;
        // each handler also checks AnyWindowOpen.
        controls.Player.CastSpell1.performed += CastSpell1;
		controls.Player.CastSpell2.performed += CastSpell2;
		controls.Player.CastSpell3.performed += CastSpell3;
		controls.Player.CastSpell4.performed += CastSpell4;
		controls.Player.CastSpell5.performed += CastSpell5;
		controls.Player.CastSpell6.performed += CastSpell6;

    }


    // Update is called once per frame
    void Update()
    {
        // Alpha falls by 0.5 per second, so an alert set to 1 needs about two seconds to reach
        // 0.01; at 60 frames per second each frame removes about 0.0083.
        if (alertText.color.a > 0.01)
        {
            var tempAlpha = alertText.color;
            tempAlpha.a -= 0.5f * Time.deltaTime;
            alertText.color = tempAlpha;


        }
        else
        {
            // Guarded so SetActive(false) is only called once after the fade ends.
            if (alertText.gameObject.activeInHierarchy)
            {
                alertText.gameObject.SetActive(false);
            }
        }

        // Runs every frame, so the front alert is set active and its PlaySound is called on each
        // frame while it remains first.
        ManageSlideInAlerts();
        
    }

    /// <summary>
    /// OnGUI can run several times per frame; each pass shows the target panel with hero/player or
    /// enemy stats, or hides it. The selected object must carry an Inhabitant component for the
    /// check to work.
    /// </summary>
    void OnGUI()
    {
        if (Hero.current.selectedGameObject)
        {
            if (Hero.current.selectedGameObject.GetComponent<Inhabitant>().isHero || Hero.current.selectedGameObject.GetComponent<Inhabitant>().isPlayer)
            {
                targetPanel.SetActive(true);
                targetPanel.GetComponent<TargetStatsPanelScript>().ShowHeroPlayer();
                targetPanel.GetComponent<TargetStatsPanelScript>().ShowHeroPlayer();
            }
            else
            {
                targetPanel.SetActive(true);
                targetPanel.GetComponent<TargetStatsPanelScript>().ShowEnemy();
            }

        }
        else
        { targetPanel.SetActive(false); }

    }

    /// <summary>
    /// Converts the pixel safe area into normalised anchors. Example: a 2400-pixel-wide screen
    /// whose safe area starts at x 80 with width 2240 gives anchorMin.x 80/2400 ≈ 0.033 and
    /// anchorMax.x 2320/2400 ≈ 0.967.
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

    //Called by PlayerInput when it detects a different control method is being used.
    public void SetControls(PlayerInput input)
    {
        // The PlayerInput argument is not used; the whole setup is recomputed.
        SetControls();
    }

    public void SetControls()
    {
        // Reset first so a gamepad that has been unplugged no longer counts.
        anyPhysicalGamePads = false;
        anyOnScreenGamePads = false;

        //Android or iOS, or touch chosen in the options
        RuntimePlatform platform = Application.platform;
        // The preference only ever turns touch on; on other platforms with the preference unset,
        // touchControls keeps whatever value it already had.
        if (platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer || PlayerPrefs.GetInt("touchcontrols") == 1)
        {
            touchControls = true;
        }

        foreach (Gamepad g in Gamepad.all)
        {
            // A pad with no usages counts as physical. A pad tagged "OnScreen" marks an on-screen
            // stick; any other usage counts as physical and shows an alert, once per such usage.
            if (g.usages.Count < 1)
            {
                anyPhysicalGamePads = true;
            }
            else
            {
                foreach (var usage in g.usages)
                {
                    if (usage == "OnScreen")
                    {
                        anyOnScreenGamePads = true;
                    }
                    else
                    {
                        anyPhysicalGamePads = true;
                        Alert("Found a physical gamepad");
                    }
                }

            }

        }


        //Set UI to touch if touch, regardless of what gamepad infra is connected
        if (touchControls && anyPhysicalGamePads) //Android or iOS but physical gamepad attached
        {
            touchStick.SetActive(false);
            mouseSpellBar.SetActive(false);

            touchSpellBar.SetActive(true);
            touchTargetNearestPanel.SetActive(false);
        }
        else if (touchControls) //Android or iOS no physical gamepad
        {
            touchStick.SetActive(true);
            mouseSpellBar.SetActive(false);

            touchSpellBar.SetActive(true);
            touchTargetNearestPanel.SetActive(true);

        }
        else //Oh, no mobile, in otherwords
        {

            touchStick.SetActive(false);
            mouseSpellBar.SetActive(true);
            touchSpellBar.SetActive(false);
            touchTargetNearestPanel.SetActive(false);
        }

        
        //Set spell bar icons
        SetSpellButtonIcons();
        

    }

    private void SetSpellButtonIcons()
	{
        Debug.Log("Setting spell button icons");
		// Checked first, so a PlayStation pad gets PlayStation sprites even though it also sets
		// anyPhysicalGamePads; the as cast yields null for any other pad type. Touch without a
		// physical pad shows no hotkey badges, and everything else falls to keyboard sprites.
		if ((Gamepad.all.Count > 0 && Gamepad.current as DualShockGamepad != null))
		{
			SetPSControllerSpellIcons();
		}
		else if (Gamepad.all.Count > 0 && anyPhysicalGamePads)
		{
			SetXBoxControllerSpellIcons();
		}
		else if (touchControls)
        {
			SetNoControllerSpellIcons();
        }
		else //You must have a keyboard
		{
			SetKeyboardSpellIcons();
		}
        
    }

    private void SetXBoxControllerSpellIcons()
	{
		// Badges go on whichever bar SetControls made visible: the touch bar under touch controls,
		// otherwise the mouse bar, with the other bar's badges hidden.
		if (touchControls)
		{
			DisableMouseControllerIcons();
			EnableTouchControllerIcons();
			touchSpellBarButton1HotKeyIcon.GetComponent<Image>().sprite = xboxASprite;
			touchSpellBarButton2HotKeyIcon.GetComponent<Image>().sprite = xboxBSprite;
			touchSpellBarButton3HotKeyIcon.GetComponent<Image>().sprite = xboxXSprite;
			touchSpellBarButton4HotKeyIcon.GetComponent<Image>().sprite = xboxYSprite;
			touchSpellBarButton5HotKeyIcon.GetComponent<Image>().sprite = xboxLBSprite;
			touchSpellBarButton6HotKeyIcon.GetComponent<Image>().sprite = xboxRBSprite;
		}
		else
		{
			DisableTouchControllerIcons();
			EnableMouseControllerIcons();
			mouseSpellBarButton1HotKeyIcon.GetComponent<Image>().sprite = xboxASprite;
			mouseSpellBarButton2HotKeyIcon.GetComponent<Image>().sprite = xboxBSprite;
			mouseSpellBarButton3HotKeyIcon.GetComponent<Image>().sprite = xboxXSprite;
			mouseSpellBarButton4HotKeyIcon.GetComponent<Image>().sprite = xboxYSprite;
			mouseSpellBarButton5HotKeyIcon.GetComponent<Image>().sprite = xboxLBSprite;
			mouseSpellBarButton6HotKeyIcon.GetComponent<Image>().sprite = xboxRBSprite;
		}
	}

	private void SetPSControllerSpellIcons()
	{
		// Same bar choice as the Xbox case, with PlayStation sprites for slots 1 to 6.
		if (touchControls)
		{
			DisableMouseControllerIcons();
			EnableTouchControllerIcons();
			touchSpellBarButton1HotKeyIcon.GetComponent<Image>().sprite = psXSprite;
			touchSpellBarButton2HotKeyIcon.GetComponent<Image>().sprite = psOSprite;
			touchSpellBarButton3HotKeyIcon.GetComponent<Image>().sprite = psSquareSprite;
			touchSpellBarButton4HotKeyIcon.GetComponent<Image>().sprite = psTriangleSprite;
			touchSpellBarButton5HotKeyIcon.GetComponent<Image>().sprite = psL1Sprite;
			touchSpellBarButton6HotKeyIcon.GetComponent<Image>().sprite = psR1Sprite;
		}
		else
		{
			DisableTouchControllerIcons();
			EnableMouseControllerIcons();
			mouseSpellBarButton1HotKeyIcon.GetComponent<Image>().sprite = psXSprite;
			mouseSpellBarButton2HotKeyIcon.GetComponent<Image>().sprite = psOSprite;
			mouseSpellBarButton3HotKeyIcon.GetComponent<Image>().sprite = psSquareSprite;
			mouseSpellBarButton4HotKeyIcon.GetComponent<Image>().sprite = psTriangleSprite;
			mouseSpellBarButton5HotKeyIcon.GetComponent<Image>().sprite = psL1Sprite;
			mouseSpellBarButton6HotKeyIcon.GetComponent<Image>().sprite = psR1Sprite;
		}
	}

	/// <summary>
	/// Keyboard play only ever uses the mouse bar, so only its badges are shown.
	/// </summary>
	private void SetKeyboardSpellIcons()
	{
		DisableTouchControllerIcons();
		EnableMouseControllerIcons();
		mouseSpellBarButton1HotKeyIcon.GetComponent<Image>().sprite = keyboard1Sprite;
		mouseSpellBarButton2HotKeyIcon.GetComponent<Image>().sprite = keyboard2Sprite;
		mouseSpellBarButton3HotKeyIcon.GetComponent<Image>().sprite = keyboard3Sprite;
		mouseSpellBarButton4HotKeyIcon.GetComponent<Image>().sprite = keyboard4Sprite;
		mouseSpellBarButton5HotKeyIcon.GetComponent<Image>().sprite = keyboard5Sprite;
		mouseSpellBarButton6HotKeyIcon.GetComponent<Image>().sprite = keyboard6Sprite;
	}

	private void EnableTouchControllerIcons()
	{
		touchSpellBarButton1HotKeyIcon.SetActive(true);
		touchSpellBarButton2HotKeyIcon.SetActive(true);
		touchSpellBarButton3HotKeyIcon.SetActive(true);
		touchSpellBarButton4HotKeyIcon.SetActive(true);
		touchSpellBarButton5HotKeyIcon.SetActive(true);
		touchSpellBarButton6HotKeyIcon.SetActive(true);
	}

	private void DisableTouchControllerIcons()
	{
		touchSpellBarButton1HotKeyIcon.SetActive(false);
		touchSpellBarButton2HotKeyIcon.SetActive(false);
		touchSpellBarButton3HotKeyIcon.SetActive(false);
		touchSpellBarButton4HotKeyIcon.SetActive(false);
		touchSpellBarButton5HotKeyIcon.SetActive(false);
		touchSpellBarButton6HotKeyIcon.SetActive(false);
	}

	private void EnableMouseControllerIcons()
	{
		mouseSpellBarButton1HotKeyIcon.SetActive(true);
		mouseSpellBarButton2HotKeyIcon.SetActive(true);
		mouseSpellBarButton3HotKeyIcon.SetActive(true);
		mouseSpellBarButton4HotKeyIcon.SetActive(true);
		mouseSpellBarButton5HotKeyIcon.SetActive(true);
		mouseSpellBarButton6HotKeyIcon.SetActive(true);
	}

	private void DisableMouseControllerIcons()
	{
		mouseSpellBarButton1HotKeyIcon.SetActive(false);
		mouseSpellBarButton2HotKeyIcon.SetActive(false);
		mouseSpellBarButton3HotKeyIcon.SetActive(false);
		mouseSpellBarButton4HotKeyIcon.SetActive(false);
		mouseSpellBarButton5HotKeyIcon.SetActive(false);
		mouseSpellBarButton6HotKeyIcon.SetActive(false);
	}

	/// <summary>
	/// Hides both sets, so neither bar shows a hotkey badge.
	/// </summary>
	private void SetNoControllerSpellIcons()
	{
		DisableTouchControllerIcons();
		DisableMouseControllerIcons();
	}

    /// <summary>
    /// Leaves the UI map running, so cancel and the panel hotkeys still work.
    /// </summary>
    public void DisablePlayerControls()
    {
        controls.Player.Disable();
    }

    /// <summary>
    /// Both bars are filled, whichever one SetControls left visible.
    /// </summary>
    public void SetupSpellBars()
    {
        mouseSpellBarButton1.GetComponent<SpellButtonUIScript>().SetInitialSpell();
        mouseSpellBarButton2.GetComponent<SpellButtonUIScript>().SetInitialSpell();
        mouseSpellBarButton3.GetComponent<SpellButtonUIScript>().SetInitialSpell();
        mouseSpellBarButton4.GetComponent<SpellButtonUIScript>().SetInitialSpell();
        mouseSpellBarButton5.GetComponent<SpellButtonUIScript>().SetInitialSpell();
        mouseSpellBarButton6.GetComponent<SpellButtonUIScript>().SetInitialSpell();
        touchSpellBarButton1.GetComponent<SpellButtonUIScript>().SetInitialSpell();
        touchSpellBarButton2.GetComponent<SpellButtonUIScript>().SetInitialSpell();
        touchSpellBarButton3.GetComponent<SpellButtonUIScript>().SetInitialSpell();
        touchSpellBarButton4.GetComponent<SpellButtonUIScript>().SetInitialSpell();
        touchSpellBarButton5.GetComponent<SpellButtonUIScript>().SetInitialSpell();
        touchSpellBarButton6.GetComponent<SpellButtonUIScript>().SetInitialSpell();
    }

    //checks if any full screen windows exist that need to block player control
    public bool AnyFullScreenWindowsOpen()
    {
        // Only panels counted as full screen are checked; an unassigned reference reads as closed
        // through the ?. and ?? false pair.
        if (characterPanel?.activeInHierarchy ?? false)
        { return true; }
        if (questPanel?.activeInHierarchy ?? false)
        { return true; }
        if (treasurePanel?.activeInHierarchy ?? false)
        { return true; }
        if (skillPointsPanel?.activeInHierarchy ?? false)
        { return true; }
        if (spellAssignmentMapper?.activeInHierarchy ?? false)
        { return true; }
        if (playersPanel?.activeInHierarchy ?? false)
        { return true; }
        if (partyManager?.activeInHierarchy ?? false)
        { return true; }
        if (inventoryPanel?.activeInHierarchy ?? false)
        { return true; }
        
        return false;
    }
    /// <summary>
    /// Wider than AnyFullScreenWindowsOpen: also counts menus, prompts, dialogs and the death
    /// panel. The spell-cast handlers and UICancel rely on it.
    /// </summary>
    public bool AnyWindowOpen()
	{
        if (characterPanel?.activeInHierarchy ?? false)
        { return true; }
        if (questPanel?.activeInHierarchy ?? false)
        { return true; }
		if (treasurePanel?.activeInHierarchy ?? false)
        { return true; }
        if (skillPointsPanel?.activeInHierarchy ?? false)
        { return true; }
        if (spellAssignmentMapper?.activeInHierarchy ?? false)
        { return true; }
        if (playersPanel?.activeInHierarchy ?? false)
        { return true; }
        if (partyManager?.activeInHierarchy ?? false)
        { return true; }
        if (inventoryPanel?.activeInHierarchy ?? false) 
        { return true; }
        if (mainMenu?.activeInHierarchy ?? false) 
        { return true; }
        if (transportPanel?.activeInHierarchy ?? false) 
        { return true; }
        if (deathPanel?.activeInHierarchy ?? false) 
        { return true; }
        if (conversationPanel?.activeInHierarchy ?? false) 
        { return true; }
        if (partyInvitePrompt?.activeInHierarchy ?? false) 
        { return true; }
        if (instanceDifficultyUI?.activeInHierarchy ?? false) 
        { return true; }
        if (instanceManager?.activeInHierarchy ?? false) 
        { return true; }
        if (treasurePanel?.activeInHierarchy ?? false) 
        { return true; }
        if (treasureDigPanel?.activeInHierarchy ?? false) 
        { return true; }
        if (developerMenu?.activeInHierarchy ?? false) 
        { return true; }
        if (storePanel?.activeInHierarchy ?? false) 
        { return true; }
        if (bankPanel?.activeInHierarchy ?? false) 
        { return true; }
        if (itemChooser?.activeInHierarchy ?? false) 
        { return true; }
        
        if (optionsPanel?.activeInHierarchy ?? false) 
        { return true; }
        
        if (currentInstancePanel?.activeInHierarchy ?? false) 
        { return true; }

        return false;
	}
    public bool AnyWindowOpenExceptMainMenu()
    {
        // When mainMenu is unassigned, mainMenu?.activeInHierarchy is null and null == false is
        // false, so the method returns false even if another window is open.
        return AnyWindowOpen() && mainMenu?.activeInHierarchy == false;
    }

    public void PromptTransport(int transportId, string transportText, GameObject transport)
    {
        // Player movement and casts stop until CancelTransport re-enables the map.
        controls.Player.Disable();

        transportPanel.SetActive(true);
        // Written after the panel is activated, into the TransportUIScript that the panel's own
        // script exposes as current.
        TransportUIScript.current.messageText.text = transportText;
        TransportUIScript.current.transportId = transportId;
        TransportUIScript.current.transport = transport;
    }
    public void CancelTransport()
    {
        transportPanel.SetActive(false);
        controls.Player.Enable();
    }

    public void PromptInstanceManager(int transportId, string transportText, GameObject transport)
    {
        // Unlike the transport prompt, this leaves the Player map alone; AnyWindowOpen still
        // blocks spell casts while it is open.
        instanceManager.SetActive(true);
        InstanceManagerUIScript.current.SetTitleText(transportText);
        InstanceManagerUIScript.current.transportId = transportId;
        InstanceManagerUIScript.current.transport = transport;
        // Called last, after the id and transport are stored.
        InstanceManagerUIScript.current.GetSessions();
    }
    public void CancelInstanceManager()
    {
        instanceManager.SetActive(false);
    }

    public void PromptInstancePartyMemberJoin(int transportId, string transportText, GameObject transport)
    {
        instancePartyMemberJoin.SetActive(true);
        InstancePartyMemberEnterScript.current.SetText(transportText);
        InstancePartyMemberEnterScript.current.transportId = transportId;
        InstancePartyMemberEnterScript.current.transport = transport;
        // Set after the text and transport data, so the join script starts checking with its
        // fields already filled.
        InstancePartyMemberEnterScript.current.checkUpdates = true;
    }

    public void CancelInstancePartyMemberJoin()
    {
        instancePartyMemberJoin.SetActive(false);
    }

    public void LogOff()
    {
        Hero.current.LogOff();
    }

    public void CharacerSelect()
    {
        // The zone's secure reader stops and queued updates wait, so that entering a zone again
        // loads the hero afresh.
        Communicator.current.sslRun = false;
        Communicator.current.processUpdates = false;
        SceneManager.LoadScene("ServerLogin");
    }

    public void Alert(string s)
    {
        // Replaces any alert still fading and restarts the fade at full opacity.
        alertText.gameObject.SetActive(true);
        alertText.text = s;
        var tempAlpha = alertText.color;
        tempAlpha.a = 1f;
        alertText.color = tempAlpha;
        
    }

    public void SlideInAlert(ClientMessage message)
    {
        // Passes the message's subType, title and text to the overload below.
        SlideInAlert(message.subType, message.title, message.text);
    }

    public void SlideInAlert(int subType, string title, string text)
    {
        // Each alert is a new prefab instance under the canvas; worldPositionStays false keeps the
        // prefab's local layout.
        GameObject slideInAlert = Instantiate(slideInAlertPrefab);
        slideInAlert.transform.SetParent(canvas.transform, false);
        SlideInAlertUIScript script = slideInAlert.GetComponent<SlideInAlertUIScript>();
        script.typeID = subType;
        script.title.text = title;
        script.text.text = text;
        script.SetupForType();
        lock (_slideInAlertsLock)
        {
            // Appended at the end, so it waits until every earlier alert has been removed.
            slideInAlerts.Add(slideInAlert);
        }
    }
    public void SlideInAlert(int typeID, string title, string text, Item i)
    {
        GameObject slideInAlert = Instantiate(slideInAlertPrefab);
        slideInAlert.transform.SetParent(canvas.transform, false);
        SlideInAlertUIScript script = slideInAlert.GetComponent<SlideInAlertUIScript>();
        script.typeID = typeID;
        // This variant sets no title; SetupForType receives the item instead.
        script.text.text = text;
        script.SetupForType(i);
        lock (_slideInAlertsLock)
        {
            slideInAlerts.Add(slideInAlert);
        }
    }

    public void RemoveSlideInAlert(GameObject slideInAlert)
    {
        lock (_slideInAlertsLock)
        {
            // Removing the front alert lets the next one become index 0 and be activated on the
            // next Update. Destroy runs even when the object was not in the list.
            slideInAlerts.Remove(slideInAlert);
            Destroy(slideInAlert);
        }
    }
    private void ManageSlideInAlerts()
    {
        lock (_slideInAlertsLock)
        {
            // Only the first alert is touched; the others stay inactive in the queue.
            if (slideInAlerts.Count > 0)
            {
                slideInAlerts[0].GetComponent<SlideInAlertUIScript>().active = true;
                slideInAlerts[0].GetComponent<SlideInAlertUIScript>().PlaySound();
            }
        }
    }

    public void PromptPartyInvitation(string inviter, long partyId)
    {
        // Each invitation gets its own clone under promptsParent, so several invitations can be
        // open at once.
        GameObject prompt = Instantiate(partyInvitePrompt);
        prompt.transform.SetParent(promptsParent.transform, false);
        prompt.GetComponent<PartyInvitationPromptScript>().inviter = inviter;
        prompt.GetComponent<PartyInvitationPromptScript>().partyId = partyId;
        prompt.GetComponent<PartyInvitationPromptScript>().SetRequestText();
    }

    private void SetInitialTouchSBSize()
	{
        // A saved size is reused; otherwise 0.5 is stored so the key exists from then on.
        if (PlayerPrefs.HasKey("touchsbpercent"))
        {
            this.touchSBPercent = PlayerPrefs.GetFloat("touchsbpercent");
            Debug.Log("Touch Spellbar size saved, using percent: " + this.touchSBPercent.ToString());
            SetTouchSBFromPercent(touchSBPercent);
        }
        else
        {
            this.touchSBPercent = .5f; //50%
            Debug.Log("Touch Spellbar size NOT saved, creating percent: " + this.touchSBPercent.ToString()); 

            PlayerPrefs.SetFloat("touchsbpercent", this.touchSBPercent);
            SetTouchSBFromPercent(touchSBPercent);

        }


    }

    private void SetTouchSBFromPercent(float percent)
	{
        this.touchSBPercent = percent;
        // Treats reference width over screen width as the pixel-to-canvas ratio. Example: percent
        // 0.5, safe height 1080, reference width 1920, screen width 2400 gives 0.5 × 1080 × 0.8 =
        // 432, so touchSBXMax is -432.
        this.touchSBYMax = percent * Screen.safeArea.height * (current.canvasScaler.referenceResolution.x / Screen.width);
        this.touchSBXMax = -touchSBYMax;
        // With 432, the bar sits at (-216, 144) and is 432 × 288, room for three by two cells of
        // 144 × 144.
        this.touchSBRect.anchoredPosition = new Vector3(touchSBXMax / 2.0f, touchSBYMax / 3.0f, 0.0f);
        this.touchSBRect.sizeDelta = new Vector3(-touchSBXMax, (2.0f / 3.0f) * touchSBYMax);
        this.touchSBGrid.cellSize = new Vector2(touchSBYMax / 3.0f, touchSBYMax / 3.0f);
        // Same example: the nearest-target button goes to (-216/3, 144 × 2.5) = (-72, 360) and is
        // 144 × 144, one cell in size.
        this.touchTargetNearestRect.anchoredPosition = new Vector3(this.touchSBRect.anchoredPosition.x / 3.0f, this.touchSBRect.anchoredPosition.y * 2.5f, 0f);
        this.touchTargetNearestRect.sizeDelta = new Vector2(touchSBYMax / 3.0f, touchSBYMax / 3.0f);
    }
    public void SetTouchSBFromSlider()
	{
        // Applied before saving; the slider's own range sets which fractions are allowed.
        this.SetTouchSBFromPercent(this.touchSBSizeSlider.value);
        PlayerPrefs.SetFloat("touchsbpercent", this.touchSBSizeSlider.value);
    }
    public void ZoomMiniMapIn()
    {
        // Pure pass-through to CameraScript, so UI buttons can reach the camera.
        CameraScript.current.ZoomMiniMapIn();
    }
    public void ZoomMiniMapOut()
    {
        CameraScript.current.ZoomMiniMapOut();
    }
    public void UpdateCharacterPreviews()
    {
        // The skin layer takes the controller from the hero's own Animator; the other layers copy
        // the hero's matching part animators.
        eyesAnimator.runtimeAnimatorController = Hero.current.eyesAnimator.runtimeAnimatorController;
        skinAnimator.runtimeAnimatorController = Hero.current.gameObject.GetComponent<Animator>().runtimeAnimatorController;
        chestAnimator.runtimeAnimatorController = Hero.current.chestAnimator.runtimeAnimatorController;
        hairFrontAnimator.runtimeAnimatorController = Hero.current.hairFrontAnimator.runtimeAnimatorController;
        hairBackAnimator.runtimeAnimatorController = Hero.current.hairBackAnimator.runtimeAnimatorController;
        headAnimator.runtimeAnimatorController = Hero.current.headAnimator.runtimeAnimatorController;
        handsAnimator.runtimeAnimatorController = Hero.current.handsAnimator.runtimeAnimatorController;
        legsAnimator.runtimeAnimatorController = Hero.current.legsAnimator.runtimeAnimatorController;
        feetAnimator.runtimeAnimatorController = Hero.current.feetAnimator.runtimeAnimatorController;
        primaryWeaponAnimator.runtimeAnimatorController = Hero.current.primaryWeaponAnimator.runtimeAnimatorController;
        secondaryWeaponAnimator.runtimeAnimatorController = Hero.current.secondaryWeaponAnimator.runtimeAnimatorController;

        // Each preview animator is rebound after its controller has been swapped.
        skinAnimator.Rebind();
        eyesAnimator.Rebind();
        hairFrontAnimator.Rebind();
        hairBackAnimator.Rebind();
        headAnimator.Rebind();
        chestAnimator.Rebind();
        handsAnimator.Rebind();
        legsAnimator.Rebind();
        feetAnimator.Rebind();
        primaryWeaponAnimator.Rebind();
        secondaryWeaponAnimator.Rebind();

        //Specific to animation
        eyesAnimator.SetInteger("Direction", 4);
        skinAnimator.SetInteger("Direction", 4);
        chestAnimator.SetInteger("Direction", 4);
        hairFrontAnimator.SetInteger("Direction", 4);
        hairBackAnimator.SetInteger("Direction", 4);
        chestAnimator.SetInteger("Direction", 4);
        handsAnimator.SetInteger("Direction", 4);
        legsAnimator.SetInteger("Direction", 4);
        feetAnimator.SetInteger("Direction", 4);
        primaryWeaponAnimator.SetInteger("Direction", 4);
        secondaryWeaponAnimator.SetInteger("Direction", 4);
    }

    public void PromptInstanceDifficulty()
	{
        instanceDifficultyUI.SetActive(true);
	}

    public void CancelInstanceDifficulty()
	{
        instanceDifficultyUI.SetActive(false);
	}

	public void CastSpell1(InputAction.CallbackContext context)
	{
        // Casts are ignored while any window is open, even when the Player map is still enabled.
        if (AnyWindowOpen())
		{
			return;
		}

		// Only the performed phase casts; the number is the spell slot passed to
		// Hero.CastFromButton.
		if (context.performed == true)
		{
			Hero.current.CastFromButton(1);
		}
	}

	public void CastSpell2(InputAction.CallbackContext context)
	{
        // Same gate and slot rule as CastSpell1, for slot 2.
        if (AnyWindowOpen())
		{
			return;
		}

		if (context.performed == true)
		{
			Hero.current.CastFromButton(2);
		}
	}

	public void CastSpell3(InputAction.CallbackContext context)
	{
        // Same gate and slot rule as CastSpell1, for slot 3.
        if (AnyWindowOpen())
		{
			return;
		}

		if (context.performed == true)
		{
			Hero.current.CastFromButton(3);
		}
	}

	public void CastSpell4(InputAction.CallbackContext context)
	{
        // Same gate and slot rule as CastSpell1, for slot 4.
        if (AnyWindowOpen())
		{
			return;
		}

		if (context.performed == true)
		{
			Hero.current.CastFromButton(4);
		}
	}

	public void CastSpell5(InputAction.CallbackContext context)
	{
        // Same gate and slot rule as CastSpell1, for slot 5.
        if (AnyWindowOpen())
		{
			return;
		}

		if (context.performed == true)
		{
			Hero.current.CastFromButton(5);
		}
	}

	public void CastSpell6(InputAction.CallbackContext context)
	{
        // Same gate and slot rule as CastSpell1, for slot 6.
        if (AnyWindowOpen())
		{
			return;
		}

		if (context.performed == true)
		{
			Hero.current.CastFromButton(6);
		}
	}



	/// <summary>
	/// Cancel works in priority order: first a selected target is cleared, then the spell chooser,
	/// store or bank is closed on its own. Otherwise every open panel in the list below closes in
	/// one press, and only when none was open does the main menu open.
	/// </summary>
	public void UICancel(InputAction.CallbackContext context)
	{
        Debug.Log("UI Cancel");

        // When the control that triggered cancel is "buttonEast" and no window is open, the press is
        // ignored. This keeps the gamepad east button from opening the main menu, while Escape can
        // still open it.
        if (context.control != null && context.control.name == "buttonEast" && !AnyWindowOpen())
        {
            return;
        }

        // is object is a plain reference test that skips UnityEngine.Object's overloaded equality,
        // so a destroyed but still referenced selection counts as selected.
        if (Hero.current.selectedGameObject is object)
		{
			SelectScript.current.ClearTargetSelection();
			return;
        }else if (spellChoserPanel.activeInHierarchy){
            ToggleSpellChooserPanel();
            return;
        }
        else if (storePanel.activeInHierarchy)
        {
            ToggleStorePanel();
            return;
        }
        else if (bankPanel.activeInHierarchy)
        {
            ToggleBankPanel();
            return;
        }

        // Tracks whether any panel was closed, so this press does not also open the main menu.
        bool somethingOpen = false;

        if (characterPanel.activeInHierarchy)
        {
            ToggleCharacterPanel();
            somethingOpen = true;
        }
        if (questPanel.activeInHierarchy)
        {
            ToggleQuestPanel();
			somethingOpen = true;
		}
        if (treasurePanel.activeInHierarchy)
        {
            ToggleTreasurePanel();
            somethingOpen = true;
        }
        if (inventoryPanel.activeInHierarchy)
		{
			ToggleInventoryPanel();
			somethingOpen = true;
        }
        if (playersPanel.activeInHierarchy)
        {
            TogglePlayersPanel();
            somethingOpen = true;
        }
        // When instanceManager is active, this closes instanceManager.
        if (instanceManager.activeInHierarchy)
        {
            CancelInstanceManager();
            somethingOpen = true;
        }
        if (optionsPanel.activeInHierarchy)
        {
            ToggleOptionsPanel();
            somethingOpen = true;
        }
        if (skillPointsPanel.activeInHierarchy)
        {
            ToggleSkillPointSelector();
            somethingOpen = true;
        }
        if (spellAssignmentMapper.activeInHierarchy)
        {
            ToggleSpellAssignmentPanel();
            somethingOpen = true;
        }
        if (partyManager.activeInHierarchy)
        {
            TogglePartyManager();
            somethingOpen = true;
        }
        if (developerMenu.activeInHierarchy)
        {
            ToggleDeveloperMenu();
            somethingOpen = true;
        }
        // If the main menu was open alongside other panels, it closes in the same press as they
        // do.
        if (mainMenu.activeInHierarchy)
        {
            ToggleMainMenu();
            somethingOpen = true;
        }

        if (currentInstancePanel.activeInHierarchy)
        {
            ToggleCurrentInstancePanel();
            somethingOpen = true;
        }
        
        // Reached with nothing closed, so this call opens the main menu and disables the Player
        // map.
        if (!somethingOpen)
        {
            ToggleMainMenu();
        }        
    }

    #region INPUT UI
    private void ToggleSpellAssignmentUIFromHotKey()
	{
		// Every hotkey toggle below is ignored while the players panel is open.
		if (playersPanel.activeInHierarchy)
		{
			return;
		}

		ToggleSpellAssignmentPanel();
	}

	private void ToggleSkillPointsUIFromHotKey()
	{
		if (playersPanel.activeInHierarchy)
		{
			return;
		}


		ToggleSkillPointSelector();
	}

	private void ToggleInventoryUIFromHotKey()
	{
		if (playersPanel.activeInHierarchy)
		{
			return;
        }


        ToggleInventoryPanel();
	}

    private void ToggleCharacterUIFromHotKey()
	{
		if (playersPanel.activeInHierarchy)
		{
			return;
        }

        ToggleCharacterPanel();
	}

    private void ToggleQuestUIFromHotKey()
	{
		if (playersPanel.activeInHierarchy)
		{
			return;
        }

        ToggleQuestPanel();
	}

    private void ToggleZoneUIFromHotKey()
	{
		if (playersPanel.activeInHierarchy)
		{
			return;
        }

        ToggleCurrentInstancePanel();
	}
    #endregion

    #region OPEN/CLOSE some UI panels
    /// <summary>
    /// Opening hides the main menu; this panel, skill points, quest and treasure leave the Player
    /// map untouched.
    /// </summary>
    public void ToggleSpellAssignmentPanel()
    {
        if (spellAssignmentMapper.activeInHierarchy)
        {
            spellAssignmentMapper.SetActive(false);
        }
        else
        {
            spellAssignmentMapper.SetActive(true);

            if (mainMenu.activeInHierarchy)
            {
                mainMenu.SetActive(false);
            }
        }
    }

    public void ToggleSpellChooserPanel()
    {

        if (spellChoserPanel.activeInHierarchy)
		{
            spellChoserPanel.SetActive(false);

		}
		else
		{

            spellChoserPanel.SetActive(true);

        }
    }

    public void ToggleSkillPointSelector()
    {
        if (skillPointsPanel.activeInHierarchy)
        {
            // Read before deactivating the panel, then used to give gamepad focus back to the
            // character screen's skill points button.
            bool openedFromChar = skillPointsPanel.GetComponent<SkillPointsPanelScript>().openedFromCharacterScreen;
            skillPointsPanel.SetActive(false);

            if (openedFromChar && characterPanel.activeInHierarchy)
            {
                // Focus is only moved when a gamepad is connected.
                if (Gamepad.all.Count > 0)
                {
                    characterPanel.GetComponent<CharacterScreenUIScript>().SelectSkillPointsButton();
                }
                
            }

        }
        else
        {
            skillPointsPanel.SetActive(true);

            if (mainMenu.activeInHierarchy)
            {
                mainMenu.SetActive(false);
            }
        }
    }

    public void ToggleQuestPanel()
    {
        if (questPanel.activeInHierarchy)
        {
            questPanel.SetActive(false);

        }
        else
        {
            questPanel.SetActive(true);

            if (mainMenu.activeInHierarchy)
            {
                mainMenu.SetActive(false);
            }
        }
    }
    public void ToggleTreasurePanel()
    {
        if (treasurePanel.activeInHierarchy)
        {
            treasurePanel.SetActive(false);

        }
        else
        {
            treasurePanel.SetActive(true);

            if (mainMenu.activeInHierarchy)
            {
                mainMenu.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shown and hidden directly, without touching the Player map; AnyWindowOpen still counts it.
    /// </summary>
    public void ShowDeathPanel()
	{
        deathPanel.SetActive(true);
    }

    public void HideDeathPanel()
	{
        deathPanel.SetActive(false);
    }

    public void HideBankPanel()
    {
        bankPanel.SetActive(false);
    }

    public void HideStorePanel()
    {
        storePanel.SetActive(false);
    }

    public void ExitGame()
    {
        // The hero logs off before the application quits.
        LogOff();
        Application.Quit();
    }

    public void ToggleMainMenu()
    {
        // The main menu pairs with the Player map: closing re-enables it and opening disables it.
        if (mainMenu.activeInHierarchy)
        {
            mainMenu.SetActive(false);
            controls.Player.Enable();
        }
        else
        {
            mainMenu.SetActive(true);
            controls.Player.Disable();
        }
    }

    public void ToggleDeveloperMenu()
	{
        if (developerMenu.activeInHierarchy)
        {
            developerMenu.SetActive(false);
            controls.Player.Enable();
        }
        else
        {
            developerMenu.SetActive(true);

            // Opening disables the Player map only when the main menu was open, and that menu had
            // already disabled it; closing always re-enables the map.
            if (mainMenu.activeInHierarchy)
                    {
                        mainMenu.SetActive(false);
                        controls.Player.Disable();
                    }
        }
    }

    /// <summary>
    /// Same pattern for this and the toggles below: opening disables the Player map and hides the
    /// main menu, closing re-enables the map.
    /// </summary>
    public void TogglePlayersPanel()
    {
        if (playersPanel.activeInHierarchy)
        {
            playersPanel.SetActive(false);
            controls.Player.Enable();
        }
        else
        {
            playersPanel.SetActive(true);
            controls.Player.Disable();
            if (mainMenu.activeInHierarchy)
            {
                mainMenu.SetActive(false);
            }
        }
    }

    public void TogglePartyManager()
    {
        if (partyManager.activeInHierarchy)
        {
            partyManager.SetActive(false);
            controls.Player.Enable();
        }
        else
        {
            partyManager.SetActive(true);
            controls.Player.Disable();
            if (mainMenu.activeInHierarchy)
            {
                mainMenu.SetActive(false);
            }
        }
    }

    public void ToggleCurrentInstancePanel()
    {
        if (currentInstancePanel.activeInHierarchy)
        {
            currentInstancePanel.SetActive(false);
            controls.Player.Enable();
        }
        else
        {
            currentInstancePanel.SetActive(true);
            controls.Player.Disable();
            if (mainMenu.activeInHierarchy)
            {
                mainMenu.SetActive(false);
            }
        }
    }
    public void ToggleOptionsPanel()
    {
        if (optionsPanel.activeInHierarchy)
        {
            optionsPanel.SetActive(false);
            controls.Player.Enable();
        }
        else
        {
            optionsPanel.SetActive(true);
            controls.Player.Disable();
            if (mainMenu.activeInHierarchy)
            {
                mainMenu.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Same pattern as the players panel; AnyFullScreenWindowsOpen counts this panel.
    /// </summary>
    public void ToggleInventoryPanel()
	{
        if (inventoryPanel.activeInHierarchy)
        {
            
            inventoryPanel.SetActive(false);
            
            controls.Player.Enable();
        }
        else
        {
            inventoryPanel.SetActive(true);
            
            controls.Player.Disable();
            if (mainMenu.activeInHierarchy)
                    {
                        mainMenu.SetActive(false);
                    }
        }
	}

    public void ToggleCharacterPanel()
    {
        if (characterPanel.activeInHierarchy)
        {
            characterPanel.SetActive(false);
            controls.Player.Enable();
        }
        else
        {
            characterPanel.SetActive(true);
            controls.Player.Disable();
            if (mainMenu.activeInHierarchy)
            {
                mainMenu.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Also closed on its own by UICancel, before any other panel.
    /// </summary>
    public void ToggleStorePanel()
    {
        if (storePanel.activeInHierarchy)
        {
            storePanel.SetActive(false);
            controls.Player.Enable();
        }
        else
        {
            storePanel.SetActive(true);
            controls.Player.Disable();
            if (mainMenu.activeInHierarchy)
            {
                mainMenu.SetActive(false);
            }
        }
    }

    public void ToggleBankPanel()
    {       
        if (bankPanel.activeInHierarchy)
        {
            bankPanel.SetActive(false);
            controls.Player.Enable();
        }
        else
        {
            bankPanel.SetActive(true);
            controls.Player.Disable();
            if (mainMenu.activeInHierarchy)
            {
                mainMenu.SetActive(false);
            }
        }
    }
    #endregion

    #region CONVERSATION UI

    public void OpenMainConveration(GameObject npcGameObject)
    {
        NPC npc = npcGameObject.GetComponent<NPC>();
        // Store and bank are hidden with SetActive directly, not through their toggles, so the
        // Player map is not re-enabled here.
        if (storePanel.activeInHierarchy)
        {
            storePanel.SetActive(false);
        }
        if (bankPanel.activeInHierarchy)
        {
            bankPanel.SetActive(false);
        }
        Debug.Log("Opening converation with: " + npc.inhabitantName);
        conversationPanel.SetActive(true);
        ConversationUIScript script = conversationPanel.GetComponent<ConversationUIScript>();
        script.npcGameObject = npcGameObject;
        // The NPC object is stored on the script before it loads the main conversation.
        script.GetMainConvo();

    }
    public void OpenConversation(GameObject npcGameObject, Conversation convo)
    {
        NPC npc = npcGameObject.GetComponent<NPC>();
        if (storePanel.activeInHierarchy)
        {
            storePanel.SetActive(false);
        }
        if (bankPanel.activeInHierarchy)
        {
            bankPanel.SetActive(false);
        }
        Debug.Log("Opening converation " + convo.id.ToString() + " with: " + npc.inhabitantName);
        conversationPanel.SetActive(true);
        ConversationUIScript script = conversationPanel.GetComponent<ConversationUIScript>();
        script.npcGameObject = npcGameObject;
        // Shows the given conversation instead of loading the main one; the NPC must carry an NPC
        // component for the log line above it.
        script.ShowConversation(convo);
    }

    public void CloseConversation()
    {
        // Reset runs before hiding and only when the panel is open.
        if (conversationPanel.activeInHierarchy)
        {
            ConversationUIScript.current.Reset();
            conversationPanel.SetActive(false);
        }
    }

    #endregion
    #region INTROSCREEN
    public void ShowIntroScreen()
    {
        introScreenPanel.SetActive(true);
    }
    public void HideIntroScreen()
    {
        introScreenPanel.SetActive(false);
    }
    #endregion
    #region TREASUREDIG
    public void OpenTreasureDigPanel(int treasureID)
    {
        // Activated before Populate so the panel's script fills an active panel.
        treasureDigPanel.SetActive(true);
        treasureDigPanel.GetComponent<TreasureDigUIScript>().Populate(treasureID);
    }

    public void CloseTreasureDigPanel()
    {
        treasureDigPanel.SetActive(false);
    }

    #endregion
    #region UTILS
    public string FormatText(string s)
	{
        // Example: "<player> wins<n>" becomes the hero's name, then " wins", then a newline. Every
        // occurrence of each tag is replaced.
        s = s.Replace("<n>", "\n");
        s = s.Replace("<player>", Hero.current.inhabitantName);

        return s;
    }
    #endregion
    #region WAYPOINT BEACON
    public void SetWaypointBeacon(float x, float y)
    {
        // The old beacon is destroyed and the field then points at the new one, so at most one is
        // kept.
        if (waypointBeacon != null)
        {
            Destroy(waypointBeacon);
        }
        // x and y are world coordinates; the beacon gets z zero and no rotation.
        waypointBeacon = Instantiate(waypointBeaconPrefab, new Vector2(x, y), Quaternion.identity);
    }

    public void ClearWaypointBeacon()
    {
        // Besides destroying the beacon, this hides the hero's waypoint indicator and clears the
        // hero's stored waypoint.
        Hero.current.waypointIndicator.SetActive(false);
        Hero.current.waypoint = null;
        Destroy(waypointBeacon);
    }

    #endregion
}
