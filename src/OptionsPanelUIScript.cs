/*
 * Drives the options panel, which is used both at the Login scene and in game. On enable it loads
 * each control's state, taking it from live game objects in game and from PlayerPrefs at Login. It
 * then fills the resolution and quality dropdowns and builds explicit gamepad navigation between
 * the controls. Resolution, window mode and quality choices are only staged in the selected fields
 * by the callbacks, and they take effect when SetResolution runs. Control scheme and name toggles
 * save to PlayerPrefs and apply at once. The atLoginScreen flag, set in OnEnable, decides which
 * data source each setting uses and which close path runs.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.InputSystem;

public class OptionsPanelUIScript : MonoBehaviour
{
    /// <summary>
    /// Holds the last instance to run Awake, so other scripts can reach the panel without a
    /// reference.
    /// </summary>
    public static OptionsPanelUIScript current;
    public Slider touchSBSizeSlider;
    public Toggle touchToggle;
    public Toggle keyboardMouseToggle;
    public Slider zoomSlider;
    public Toggle playerNameToggle;
    public Toggle npcNameToggle;
    public Toggle enemyNameToggle;
    public GameObject touchSBSizePanel;
    
    public Dropdown resolutionDropdown;
    /// <summary>
    /// Raw label text of the last picked resolution entry, before parsing.
    /// </summary>
    private string selectedResolution;
    /// <summary>
    /// Size and refresh rate found when the panel was last populated; the first resolution entry is
    /// built from them.
    /// </summary>
    private int currentWidth;
    private int currentHeight;
    private int currentRefreshRate;
    
    public Dropdown qualityDropdown;
    /// <summary>
    /// Quality level read when the panel was populated; SetResolution changes quality only when the
    /// pending level differs from this one.
    /// </summary>
    private int currentGraphicsQuality;
    public Button applyGraphicsButton;

    public Toggle fullscreenToggle;
    public Toggle windowedToggle;
    private bool currentFullScreen;
    /// <summary>
    /// Pending choices, seeded from the current values in PopulateResolutions and PopulateQuality,
    /// changed by the dropdown and toggle callbacks, and applied only by SetResolution.
    /// </summary>
    private int selectedWidth;
    private int selectedHeight;
    private int selectedRefreshRate;
    private FullScreenMode selectedFSM;
    private int selectedGraphicsQuality;

    public GameObject resolutionPanel;
    public Button closeButton;
    public Image controllerCloseImage;

    private bool atLoginScreen = false;
    
    
    void Awake()
    {
        current=this;
    }

    void OnEnable()
    {
        // At Login the settings come from PlayerPrefs, and any missing key is created with its
        // default so later reads find a value.
        if (SceneManager.GetActiveScene().name=="Login")
            atLoginScreen=true;

        // In game, player input stays off while the panel is open, so the gamepad and keyboard
        // only drive the menu; OnDisable turns it back on.
        if(!atLoginScreen)
            UI.current.controls.Player.Disable();

        //Touch SB size
        if(!atLoginScreen)
            touchSBSizeSlider.value=UI.current.touchSBPercent;
        else
        {
            if(PlayerPrefs.HasKey("touchsbpercent"))
            {
                touchSBSizeSlider.value=PlayerPrefs.GetFloat("touchsbpercent");
            }
            else
            {
                // The default spellbar size is 0.5, and it is written back straight away.
                touchSBSizeSlider.value=.5f;
                Debug.Log ("Touch spellbar size NOT saved, creating touch spellbar percent: " + touchSBSizeSlider.value.ToString ());
                PlayerPrefs.SetFloat ("touchsbpercent", touchSBSizeSlider.value);
            }
        }
        //touch controls
        // At the login screen no game UI has read the saved choice yet.
        if(atLoginScreen && PlayerPrefs.GetInt("touchcontrols")==1)
            UI.touchControls=true;
        // Exactly one of the two scheme toggles ends up on, and the spellbar size panel is shown
        // only in touch mode.
        if(UI.touchControls==true)
        {
            touchToggle.isOn=true;
            keyboardMouseToggle.isOn=false;

            touchSBSizePanel.SetActive(true);
        }
        else
        {
            touchToggle.isOn=false;
            keyboardMouseToggle.isOn=true;

            touchSBSizePanel.SetActive(false);
        }

        //Zoom
        if(!atLoginScreen)
        {
            // In game the slider shows the live camera's orthographic size rather than a saved
            // value.
            zoomSlider.value=CameraScript.current.camera.orthographicSize;
        }
        else
        {
            if(PlayerPrefs.HasKey("zoom"))
            {
                zoomSlider.value=PlayerPrefs.GetFloat("zoom");
            }
            else
            {
                // The default zoom is 10, saved so the next visit reads it.
                zoomSlider.value=10f;
                Debug.Log ("Zoom NOT saved, creating zoom percent: " + 10f.ToString ());
                PlayerPrefs.SetFloat ("zoom", 10f);
            }
        }
        
        // Order matters here: SetNavigationPaths must run after the toggles and dropdowns are set,
        // because it branches on touchToggle.isOn and on whether the resolution dropdown is active
        // in the hierarchy.
        ConfigureForPlatform();
        
        SetupNamePanelMenu();
        
        PopulateResolutions();

        PopulateQuality();

        SetNavigationPaths();

        // With a gamepad connected, focus starts on whichever scheme toggle is on, which gives the
        // explicit navigation graph an entry point; without a gamepad nothing is selected.
        if(Gamepad.all.Count>0 && touchToggle.isOn)
        {
            touchToggle.Select();
        }
        if(Gamepad.all.Count>0 && keyboardMouseToggle.isOn)
        {
            keyboardMouseToggle.Select();
        }
    }

    void OnDisable()
    {
        // The check on UI.current is needed because the panel also closes at Login, where OnEnable
        // never disabled the player input.
        if(UI.current)
            UI.current.controls.Player.Enable();
    }

    private void ConfigureForPlatform()
    {
        Debug.Log (string.Format("Platform is: {0}", Application.platform));
        
        if (Application.platform==RuntimePlatform.Android || Application.platform==RuntimePlatform.IPhonePlayer) //hide resolutions for mobile
        {
            resolutionPanel.SetActive(false);
        }
    }

    private void PopulateResolutions()
    {
        // On mobile this returns early, leaving the dropdown, the window toggles and the pending
        // resolution values untouched.
        if (Application.platform==RuntimePlatform.Android || Application.platform==RuntimePlatform.IPhonePlayer) //hide resolutions for mobile
        {
            return;
        }
        // The current size is read from the same PlayerPrefs keys that SetResolution writes;
        // GetInt returns 0 when a key is absent.
        currentWidth=PlayerPrefs.GetInt ("Screenmanager Resolution Width");
        currentHeight=PlayerPrefs.GetInt ("Screenmanager Resolution Height");
        currentRefreshRate=(int)Screen.currentResolution.refreshRate;
        currentFullScreen=Screen.fullScreen;

        selectedWidth=currentWidth;
        selectedHeight=currentHeight;
        selectedRefreshRate=currentRefreshRate;
        // Only two modes are offered: a full-screen state maps to exclusive full screen, anything
        // else to windowed.
        if(currentFullScreen)
            selectedFSM=FullScreenMode.ExclusiveFullScreen;
        else
            selectedFSM=FullScreenMode.Windowed;

        Debug.Log ("Getting supported resolutions");
        Resolution[] resolutions=Screen.resolutions;

        List<string> resolutionList=new List<string>();
        
        Debug.Log (string.Format("Adding current resoultion: {0} x {1} @ {2}Hz", currentWidth, currentHeight, currentRefreshRate));
        // The current resolution goes first, so it heads the list, in the "WxH @ RHz" form that
        // SelectResolution parses. For example, 1920, 1080 and 60 give "1920x1080 @ 60Hz". The
        // same mode may appear again among the supported ones added below.
        resolutionList.Add(currentWidth.ToString()+"x"+currentHeight.ToString()+" @ "+currentRefreshRate.ToString()+"Hz");
        
        Debug.Log ("Setting Fullscreen to: " + currentFullScreen.ToString ());
        if(currentFullScreen)
        {
            fullscreenToggle.isOn=true;
            windowedToggle.isOn=false;
        }
        else
        {
            fullscreenToggle.isOn=false;
            windowedToggle.isOn=true;
        }

        foreach(var res in resolutions)
        {
            // Supported modes use the Resolution's own ToString text, which SelectResolution must
            // also be able to split on '@' and 'x'.
            resolutionList.Add(res.ToString());
        }
        resolutionDropdown.ClearOptions();
        resolutionDropdown.AddOptions(resolutionList);
    }

    private void PopulateQuality()
    {
        if (Application.platform==RuntimePlatform.Android || Application.platform==RuntimePlatform.IPhonePlayer) //hide resolutions for mobile
        {
            return;
        }
        Debug.Log ("Current quality is "+QualitySettings.GetQualityLevel().ToString());
        List<string> qualityList=new List<string>();
            
        currentGraphicsQuality=QualitySettings.GetQualityLevel();
        selectedGraphicsQuality=currentGraphicsQuality;

        // The current level's name is put first so it leads the options. Levels 1 to 6 have names;
        // any other level, such as 0, adds nothing, and the list then starts with Fastest. For
        // example, level 4 gives Good, Fastest, Fast, Simple, Good, Beautiful, Fantastic.
        switch (currentGraphicsQuality)
        {
            case 1:
                qualityList.Add("Fastest");
                break;
            case 2:
                qualityList.Add("Fast");
                break;
            case 3:
                qualityList.Add("Simple");
                break;
            case 4:
                qualityList.Add("Good");
                break;
            case 5:
                qualityList.Add("Beautiful");
                break;
            case 6:
                qualityList.Add("Fantastic");
                break;
        }

        // The fixed names for levels 1 to 6 in order; SelectGraphicsQuality maps these same
        // strings back to levels.
        qualityList.Add("Fastest");
        qualityList.Add("Fast");
        qualityList.Add("Simple");
        qualityList.Add("Good");
        qualityList.Add("Beautiful");
        qualityList.Add("Fantastic");

        qualityDropdown.ClearOptions();
        qualityDropdown.AddOptions(qualityList);
    }

    /// <summary>
    /// Parses a dropdown label into the pending width, height and refresh rate. Trace for
    /// "1920x1080 @ 60Hz": splitting on '@' gives "1920x1080 ", which is trimmed to "1920x1080" and
    /// split on 'x' into 1920 and 1080. The part after '@', " 60Hz", has spaces, H and z trimmed
    /// from both ends, leaving "60". Int32.Parse accepts surrounding spaces, so a piece like "1920
    /// " also parses.
    /// </summary>
    public void SelectResolution(Text resolution)
    {
        selectedResolution=resolution.text;
        Debug.Log ("Selected Resolution is: "+selectedResolution);
        string result=selectedResolution.Split('@')[0].Trim(' ');
        selectedWidth=Int32.Parse(result.Split('x')[0]);
        selectedHeight=Int32.Parse(result.Split('x')[1]);
        selectedRefreshRate=Int32.Parse(selectedResolution.Split('@')[1].Trim(new char[] { ' ','H','z' }));
        
        // The window mode is re-read from the fullscreen toggle so the pending mode matches what
        // the panel shows.
        if (fullscreenToggle.isOn)
        {
            selectedFSM=FullScreenMode.ExclusiveFullScreen;
        }
        else
        {
            selectedFSM=FullScreenMode.Windowed;
        }
        Debug.Log ("Selected Resolution after parsing: "+selectedWidth.ToString () + " x " + selectedHeight.ToString () + " @ " + selectedRefreshRate.ToString () + " fullscreen mode: " + selectedFSM.ToString ());
    }

    /// <summary>
    /// Maps the picked label back to a level from 1 to 6; an unrecognised label leaves the previous
    /// pending level.
    /// </summary>
    public void SelectGraphicsQuality(Text quality)
    {
        switch (quality.text)
        {
            case "Fastest":
                selectedGraphicsQuality = 1;
                break;
            case "Fast":
                selectedGraphicsQuality = 2;
                break;
            case "Simple":
                selectedGraphicsQuality = 3;
                break;
            case "Good":
                selectedGraphicsQuality = 4;
                break;
            case "Beautiful":
                selectedGraphicsQuality = 5;
                break;
            case "Fantastic":
                selectedGraphicsQuality = 6;
                break;
        }

        Debug.Log("Selected Graphics Quality: " + quality.text + " level: " + selectedGraphicsQuality.ToString());
    }

    /// <summary>
    /// Only stages the window mode; nothing changes on screen until SetResolution runs.
    /// </summary>
    public void ToggleFullScreen()
    {
        if (fullscreenToggle.isOn)
        {
            selectedFSM=FullScreenMode.ExclusiveFullScreen;
        }
        else
        {
            selectedFSM=FullScreenMode.Windowed;
        }
        Debug.Log ("Selected Resolution after parsing: "+selectedWidth.ToString () + " x " + selectedHeight.ToString () + " @ " + selectedRefreshRate.ToString () + " fullscreen mode: " + selectedFSM.ToString ());
    }

    
    public void SetResolution()
    {
        // Applies all pending choices together, then saves the size, the window mode as its enum
        // integer, and the quality level.
        Screen.SetResolution(selectedWidth, selectedHeight, selectedFSM, selectedRefreshRate);
        if (currentGraphicsQuality != selectedGraphicsQuality)
            QualitySettings.SetQualityLevel (selectedGraphicsQuality);
        PlayerPrefs.SetInt("Screenmanager Resolution Width", selectedWidth);
        PlayerPrefs.SetInt("Screenmanager Resolution Height", selectedHeight);
        PlayerPrefs.SetInt ("Screenmanager Fullscreen mode", (int)selectedFSM);
        
        PlayerPrefs.SetInt ("UnityGraphicsQuality", selectedGraphicsQuality);
    }

    private void SetupNamePanelMenu()
    {
        // NPC, enemy and player names default to shown when no preference is saved.
        if(PlayerPrefs.HasKey("showNPCNames"))
        {
            if(PlayerPrefs.GetInt("showNPCNames")==1)
            {
                npcNameToggle.isOn=true;
            }
            else
            {
                npcNameToggle.isOn=false;
            }
        }
        else
        {
            npcNameToggle.isOn=true;
        }
        // Same rule as the NPC block, in one expression: an absent key or a saved 1 turns the
        // toggle on, and any other saved value turns it off.
        enemyNameToggle.isOn=(!PlayerPrefs.HasKey("showEnemyNames")) || (PlayerPrefs.GetInt("showEnemyNames")==1);
        playerNameToggle.isOn=(!PlayerPrefs.HasKey("showPlayerNames")) || (PlayerPrefs.GetInt("showPlayerNames")==1);
    }

    
    /// <summary>
    /// Stores the scheme as 1 or 0 under "touchcontrols" and shows the spellbar size panel only for
    /// touch. It then rebuilds navigation, because the touch layout routes through the size slider.
    /// </summary>
    public void ToggleControls()
    {
        if(touchToggle.isOn)
        {
            UI.touchControls=true;
            PlayerPrefs.SetInt("touchcontrols", 1);

            touchSBSizePanel.SetActive(true);
        }
        else
        {
            UI.touchControls=false;
            PlayerPrefs.SetInt("touchcontrols", 0);

            touchSBSizePanel.SetActive(false);
        }
        SetNavigationPaths();
        //No game UI at the login scene
        if (UI.current!=null)
        {
            // Runs only after UI.touchControls has been updated above, so the game UI sees the new
            // scheme.
            UI.current.SetControls();
        }
    }
    /// <summary>
    /// Saves the NPC name setting as 1 or 0 and applies it to the current NPCs straight away; the
    /// enemy and player toggles below follow the same pattern.
    /// </summary>
    public void ToggleNPCNames()
    {
        if(npcNameToggle.isOn)
        {
            PlayerPrefs.SetInt("showNPCNames",1);
            ActiveNPCs.current.ShowAllNPCNames();
        }
        else
        {
            PlayerPrefs.SetInt("showNPCNames",0);
            ActiveNPCs.current.HideAllNPCNames();
        }
    }
    
    public void ToggleEnemyNames()
    {
        if(enemyNameToggle.isOn)
        {
            PlayerPrefs.SetInt("showEnemyNames",1);
            ActiveNPCs.current.ShowAllEnemyNames();
        }
        else
        {
            PlayerPrefs.SetInt("showEnemyNames",0);
            ActiveNPCs.current.HideAllEnemyNames();
        }
    }

    public void TogglePlayerNames()
    {
        if(playerNameToggle.isOn)
        {
            PlayerPrefs.SetInt("showPlayerNames",1);
            ActivePlayers.current.ShowAllPlayerNames();
        }
        else
        {
            PlayerPrefs.SetInt("showPlayerNames",0);
            ActivePlayers.current.HideAllPlayerNames();
        }
    }

    /// <summary>
    /// Closes through whichever owner opened the panel. At Login, focus returns to the options
    /// button so a gamepad user still has a selected control.
    /// </summary>
    public void Close()
    {
        if(!atLoginScreen)
            UI.current.ToggleOptionsPanel();
        else
        {
            LoginScreenUIScript.current.ToggleOptions();
            LoginScreenUIScript.current.optionsButton.Select();
        }
    }

    /// <summary>
    /// Builds explicit gamepad navigation for four layouts: touch mode on or off, each with the
    /// resolution dropdown active or not. In Explicit mode a direction left unset leads nowhere, so
    /// each wanted link has to be assigned here. The name toggle row at the end is the same in all
    /// four layouts.
    /// </summary>
    private void SetNavigationPaths()
    {
        // In touch mode the spellbar size slider sits below the scheme toggles, so both toggles
        // lead down to it.
        if (touchToggle.isOn) //if touch controls are activated, change paths
        {
            Navigation navPath2=new Navigation();
            navPath2.mode = Navigation.Mode.Explicit;
            navPath2.selectOnDown=touchSBSizeSlider;
            navPath2.selectOnRight=keyboardMouseToggle;
            touchToggle.navigation = navPath2;

            Navigation navPath1=new Navigation();
            navPath1.mode = Navigation.Mode.Explicit;
            navPath1.selectOnDown=touchSBSizeSlider;
            navPath1.selectOnLeft=touchToggle;
            keyboardMouseToggle.navigation = navPath1;

            // activeInHierarchy is false when the dropdown or any of its parents is inactive.
            if (resolutionDropdown.gameObject.activeInHierarchy) //if resolution dropdown is activated, add that to the graph
            {
                Navigation navPath3=new Navigation();
                navPath3.mode = Navigation.Mode.Explicit;
                navPath3.selectOnUp=touchSBSizeSlider;
                navPath3.selectOnDown=resolutionDropdown;
                touchSBSizeSlider.navigation = navPath3;

                Navigation navPath4=new Navigation();
                navPath4.mode = Navigation.Mode.Explicit;
                navPath4.selectOnUp=touchSBSizeSlider;
                navPath4.selectOnDown=windowedToggle;
                resolutionDropdown.navigation = navPath4;
            
                Navigation navPath8=new Navigation();
                navPath8.mode = Navigation.Mode.Explicit;
                navPath8.selectOnUp=windowedToggle;
                navPath8.selectOnDown=applyGraphicsButton;
                qualityDropdown.navigation = navPath8;
            
                Navigation navPath10 = new Navigation();
                navPath10.mode = Navigation.Mode.Explicit;
                navPath10.selectOnUp = qualityDropdown;
                navPath10.selectOnDown = zoomSlider;
                applyGraphicsButton.navigation = navPath10;
            
                Navigation navPath11 = new Navigation();
                navPath11.mode = Navigation.Mode.Explicit;
                navPath11.selectOnUp = applyGraphicsButton;
                navPath11.selectOnDown = playerNameToggle;
                zoomSlider.navigation = navPath11;
            }
            else
            {
                // Without the resolution dropdown, the slider links straight down to the zoom
                // slider.
                Navigation navPath10 = new Navigation();
                navPath10.mode = Navigation.Mode.Explicit;
                navPath10.selectOnUp = touchSBSizeSlider;
                navPath10.selectOnDown = zoomSlider;
                touchSBSizeSlider.navigation = navPath10;

                Navigation navPath11 = new Navigation();
                navPath11.mode = Navigation.Mode.Explicit;
                navPath11.selectOnUp = touchSBSizeSlider;
                navPath11.selectOnDown = playerNameToggle;
                zoomSlider.navigation = navPath11;
            }
        }
        else //touch is false
        {
            //if resolution dropdown is activated, add that to the graph
            if (resolutionDropdown.gameObject.activeInHierarchy)
            {
                // Without touch mode the size slider is hidden, so the scheme toggles lead
                // straight down to the resolution dropdown.
                Navigation navPath0=new Navigation();
                navPath0.mode = Navigation.Mode.Explicit;
                navPath0.selectOnDown=resolutionDropdown;
                navPath0.selectOnRight=keyboardMouseToggle;
                touchToggle.navigation = navPath0;
                
                Navigation navPath1=new Navigation();
                navPath1.mode = Navigation.Mode.Explicit;
                navPath1.selectOnDown=resolutionDropdown;
                navPath1.selectOnLeft=touchToggle;
                keyboardMouseToggle.navigation = navPath1;

                Navigation navPath2=new Navigation();
                navPath2.mode = Navigation.Mode.Explicit;
                navPath2.selectOnUp=keyboardMouseToggle;
                navPath2.selectOnDown=windowedToggle;
                resolutionDropdown.navigation = navPath2;

                // Windowed and fullscreen form a row that moves left and right between them; both
                // lead up to the resolution dropdown and down to the quality dropdown.
                Navigation navPath3=new Navigation();
                navPath3.mode = Navigation.Mode.Explicit;
                navPath3.selectOnUp=resolutionDropdown;
                navPath3.selectOnRight=fullscreenToggle;
                navPath3.selectOnDown=qualityDropdown;
                windowedToggle.navigation = navPath3;

                Navigation navPath4=new Navigation();
                navPath4.mode = Navigation.Mode.Explicit;
                navPath4.selectOnUp=resolutionDropdown;
                navPath4.selectOnLeft=windowedToggle;
                navPath4.selectOnDown=qualityDropdown;
                fullscreenToggle.navigation = navPath4;
                
                Navigation navPath8=new Navigation();
                navPath8.mode = Navigation.Mode.Explicit;
                navPath8.selectOnUp=windowedToggle;
                navPath8.selectOnDown=applyGraphicsButton;
                qualityDropdown.navigation = navPath8;

                Navigation navPath10 = new Navigation();
                navPath10.mode = Navigation.Mode.Explicit;
                navPath10.selectOnUp = qualityDropdown;
                navPath10.selectOnDown = zoomSlider;
                applyGraphicsButton.navigation = navPath10;

                Navigation navPath11 = new Navigation();
                navPath11.mode = Navigation.Mode.Explicit;
                navPath11.selectOnUp = applyGraphicsButton;
                navPath11.selectOnDown = playerNameToggle;
                zoomSlider.navigation = navPath11;

            }
            else //resolution dropdown not active (on android, etc), reset paths
            {
                // With no resolution dropdown, the scheme toggles lead down to the quality
                // dropdown instead.
                Navigation navPath0=new Navigation();
                navPath0.mode = Navigation.Mode.Explicit;
                navPath0.selectOnDown=qualityDropdown;
                navPath0.selectOnRight=keyboardMouseToggle;
                touchToggle.navigation = navPath0;
                
                Navigation navPath1=new Navigation();
                navPath1.mode = Navigation.Mode.Explicit;
                navPath1.selectOnDown=qualityDropdown;
                navPath1.selectOnLeft=touchToggle;
                keyboardMouseToggle.navigation = navPath1;
                
                Navigation navPath9 = new Navigation();
                navPath9.mode = Navigation.Mode.Explicit;
                navPath9.selectOnUp = touchSBSizeSlider;
                navPath9.selectOnDown = playerNameToggle;
                zoomSlider.navigation = navPath9;
            }
        }
        
        // The name toggles form a left-to-right row of player, NPC and enemy; each one goes up to
        // zoom and down to the close button.
        Navigation navPath5 = new Navigation();
        navPath5.mode = Navigation.Mode.Explicit;
        navPath5.selectOnUp = zoomSlider;
        navPath5.selectOnDown = closeButton;
        navPath5.selectOnRight = npcNameToggle;
        playerNameToggle.navigation = navPath5;
            
        Navigation navPath6 = new Navigation();
        navPath6.mode = Navigation.Mode.Explicit;
        navPath6.selectOnUp = zoomSlider;
        navPath6.selectOnDown = closeButton;
        navPath6.selectOnLeft = playerNameToggle;
        navPath6.selectOnRight = enemyNameToggle;
        npcNameToggle.navigation = navPath6;

        Navigation navPath7 = new Navigation();
        navPath7.mode = Navigation.Mode.Explicit;
        navPath7.selectOnUp = zoomSlider;
        navPath7.selectOnDown = closeButton;
        navPath7.selectOnLeft = npcNameToggle;
        enemyNameToggle.navigation = navPath7;
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    private void Update()
    {
        // Runs every frame, so the icon follows gamepads being plugged in or removed while the
        // panel is open.
        ShowHideCloseControllerIcon();
    }
    
    private void ShowHideCloseControllerIcon()
    {
        // At Login the icon is left unchanged, because its sprites come from UI.current.
        if(atLoginScreen)
        {
            return;
        }
        
        // The icon shows only while at least one gamepad is connected: psOSprite when
        // UI.current.isDSController is true, xboxBSprite otherwise.
        if (Gamepad.all.Count > 0)
        {
            controllerCloseImage.gameObject.SetActive(true);
            if (UI.current.isDSController)
            {
                controllerCloseImage.sprite = UI.current.psOSprite;
            }
            else
            {
                //Set the controller buttons icons to Xbox ones
                controllerCloseImage.sprite = UI.current.xboxBSprite;
            }
        }
        else
        {
            controllerCloseImage.gameObject.SetActive(false);
        }
    }
}
