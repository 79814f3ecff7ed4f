/*
 * Developer panel whose buttons send JSON developer commands through CommandComm: level change,
 * gold, zone transport, cooldown reset, quest reset and character reset. It also shows the client
 * version and server. Player input is disabled while the panel is open. On a Steam Deck, selecting
 * one of the three input fields opens the Steam gamepad keyboard; the field is remembered in
 * gamepadKeyboardTarget, and OnGamepadTextInputDismissed copies the submitted text back into it. A
 * character reset also tears down the connection and loads the Login scene.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using MiniJSON;
using Steamworks;


public class DeveloperToolsUIScript : MonoBehaviour
{

    public TMP_InputField setLevelInput;
    public int setToLevel;
    public TMP_Text testModeStatusText;
    public TMP_InputField zoneTransportInput;
    public TMP_Text versionText;
    public TMP_InputField goldInput;
    public Toggle swordsToggle;
    public Toggle closeCombatToggle;
    public Toggle bowsGunsToggle;
    public Toggle alchemyToggle;
    public Toggle fireToggle;

    public Button selectedButtonOnEnable;

    private TMP_InputField gamepadKeyboardTarget;
    private Callback<GamepadTextInputDismissed_t> gamepadTextInputDismissed;

    private void Awake()
    {
        // The dismissal callback is registered only when Steam is initialized. OnDestroy disposes
        // it, and its null-conditional covers the case where it was never registered.
        if (SteamManager.Initialized)
        {
            gamepadTextInputDismissed = Callback<GamepadTextInputDismissed_t>.Create(OnGamepadTextInputDismissed);
        }
    }

    void Start()
    {
        SetVersion();
        // Each field asks for the Deck keyboard when it gains selection. TryShowKeyboard returns
        // at once on any other device.
        setLevelInput.onSelect.AddListener(_ => TryShowKeyboard(setLevelInput, EGamepadTextInputMode.k_EGamepadTextInputModeNormal));
        zoneTransportInput.onSelect.AddListener(_ => TryShowKeyboard(zoneTransportInput, EGamepadTextInputMode.k_EGamepadTextInputModeNormal));
        goldInput.onSelect.AddListener(_ => TryShowKeyboard(goldInput, EGamepadTextInputMode.k_EGamepadTextInputModeNormal));
    }

    private void OnEnable()
    {
        UI.current.controls.Player.Disable();

        if (Gamepad.all.Count > 0)
        {
            selectedButtonOnEnable.Select();
        }

    }
    void OnDisable()
    {
        UI.current.controls.Player.Enable();
    }

    private void OnDestroy()
    {
        gamepadTextInputDismissed?.Dispose();
    }

    private void SetVersion()
    {
        versionText.text = "   Version " + Game._clientMajor.ToString() + "." +
            Game._clientMinor.ToString() + " Build " + Game._clientBuild.ToString();

        // Only the text before the first dot of the server name is shown. For example,
        // "alpha.example" shows as "alpha", and a name with no dot is shown whole.
        versionText.text += " Server: " + SocketLogin.windsserver.Split('.')[0];
    }


    public void SetLevel()
    {
        // int.Parse throws on empty or non-numeric text, and nothing here catches it. The value is
        // stored in setToLevel first because SendLevelReset reads that field.
        setToLevel = int.Parse(setLevelInput.text);
        // Only levels 1 through 20 inclusive are sent. For example, 0 or 21 are logged and
        // dropped.
        if(setToLevel >= 1 && setToLevel <= 20)
        {
            Debug.Log("Setting to Level: " + setToLevel);
            SendLevelReset();
        }
        else
        {
            Debug.Log(setToLevel + " is not an acceptable level");
        }

    }

    public void AddGold()
    {
        // There is no range check: any int, including a negative one, is sent as is, and
        // non-numeric text throws before anything is sent.
        int gold = int.Parse(goldInput.text);
        Dictionary<string, object> cmd = new Dictionary<string, object>();
        cmd.Add("command", "develaddgold");
        cmd.Add("gold", gold);
        String command = Json.Serialize(cmd);

        try
        {
            CommandComm.WriteLine(command);
        }
        catch (Exception e)
        {
            Debug.Log("DeveloperToolsUISCript->AddGold Exception: " + e);
        }
    }


    public void SendLevelReset()
    {
        Dictionary<string, object> cmd = new Dictionary<string, object>();
        cmd.Add("command", "changelevel");
        cmd.Add("level", setToLevel);
        String command = Json.Serialize(cmd);

        try
        {
            CommandComm.WriteLine(command);

        }
        catch (Exception e)
        {
            Debug.Log("DeveloperToolsUISCript->SendLevelReset Exception: " + e);
        }
    }

    public void TransportToZone()
    {

        int start = int.Parse(zoneTransportInput.text);
        // Only zone ids 1, 2, 4, 7, 9 and 12 are accepted; anything else is logged and not sent.
        if(start == 1 || start == 2 || start == 4 || start == 7 ||
            start == 9 || start == 4 || start == 12)
        {
            Debug.Log("Tranporting to Zone ID: " + start);
            SendZoneTransport(start);
        }
        else
        {
            Debug.Log(start + " is not an acceptable non-instanced Zone ID");
        }
    }

    private void SendZoneTransport(int zoneID)
    {
        Dictionary<string, object> cmd = new Dictionary<string, object>();
        cmd.Add("command", "develtransport");
        cmd.Add("zoneID", zoneID);

        String command = Json.Serialize(cmd);

        try
        {
            CommandComm.WriteLine(command);

        }
        catch (Exception e)
        {
            Debug.Log("TransportCommand->Send Exception: " + e);
        }
    }

    public void SendCooldownReset()
    {
        Dictionary<string, object> cmd = new Dictionary<string, object>();
        cmd.Add("command", "resetcooldowns");
        String command = Json.Serialize(cmd);

        try
        {
            CommandComm.WriteLine(command);

        }
        catch (Exception e)
        {
            Debug.Log("DeveloperToolsUISCript->SendCooldownReset Exception: " + e);
        }
    }

    public void SendQuestAndConvoReset()
    {
        Dictionary<string, object> cmd = new Dictionary<string, object>();
        cmd.Add("command", "develresetquestconvo");
        String command = Json.Serialize(cmd);

        try
        {
            CommandComm.WriteLine(command);

        }
        catch (Exception e)
        {
            Debug.Log("DeveloperToolsUISCript->SendQuestAndConvoReset Exception: " + e);
        }

        //Clear out Hero quests right away to prevent the player
        //from having to wait for the server to respond on turning in quests
        Hero.current.quests.Clear();
    }

    public void SendCharacterReset()
    {
        Dictionary<string, object> cmd = new Dictionary<string, object>();
        cmd.Add("command", "develresetcharacter");
        // The first checked toggle wins, in the order swords, close combat, bows/guns, alchemy,
        // fire, and "swords" is sent when none is on. For example, with both alchemy and fire on,
        // "alchemy" is sent.
        string skillset = "";
        if (swordsToggle.isOn)
        {
            skillset = "swords";
        }
        else if (closeCombatToggle.isOn)
        {
            skillset = "closeCombat";
        }
        else if (bowsGunsToggle.isOn)
        {
            skillset = "marksmanship";
        }
        else if (alchemyToggle.isOn)
        {
            skillset = "alchemy";
        }
        else if (fireToggle.isOn)
        {
            skillset = "fire";
        }
        else
        {
            skillset = "swords";
        }

        cmd.Add("skill", skillset);

        String command = Json.Serialize(cmd);

        Debug.Log("Resetting " + Hero.current.inhabitantName + " with skillset: " + skillset);

        try
        {
            CommandComm.WriteLine(command);

        }
        catch (Exception e)
        {
            Debug.Log("DeveloperToolsUISCript->SendCharacterReset Exception: " + e);
        }

        // The readers stop and the communicator goes before the channel ends, as in Hero.LogOff, so
        // no reader is left on the ended channel and the Login scene starts a fresh communicator.
        Communicator.current.sslRun = false;
        Communicator.current.updateRun = false;
        Destroy(Communicator.current.gameObject);

        //CommandComm's Run method can sometimes be too slow to act on reset
        //before the scene transition and throw off the skills active on player reconnect
        CommandComm.End();

        // Cached players and NPCs from this session are dropped before switching to the Login
        // scene.
        ActivePlayers.current.Clear();
        ActiveNPCs.current.Clear();
        SceneManager.LoadScene("Login");
    }

    public void ToggleTestMode(bool enabled)
    {
        // The red "Enabled" and green "Disabled" text is only the label; the actual switch happens
        // in TestMode after the text is set.
        if (enabled)
        {
            testModeStatusText.color = Color.red;
            testModeStatusText.text = "   Enabled";
        }
        else
        {
            testModeStatusText.color = Color.green;
            testModeStatusText.text = "   Disabled";
        }
        
        TestMode.current.ToggleTestMode(enabled);
    }

    public void LogPlayersToConsole()
    {
        ActivePlayers.current.LogAllPlayersToConsole();
    }

    // -------------------- Steam Deck Keyboard Input --------------------
    private void TryShowKeyboard(TMP_InputField field, EGamepadTextInputMode inputMode)
    {
        // Without Steam, or off a Steam Deck, nothing happens and no target is recorded.
        if (!SteamManager.Initialized || !SteamUtils.IsSteamRunningOnSteamDeck())
        {
            return;
        }

        // The target is recorded before the keyboard opens so the dismissal callback knows which
        // field to fill.
        gamepadKeyboardTarget = field;
        // The description label depends on which field was selected. Input is single-line, limited
        // to 128 characters and prefilled with the field's current text.
        SteamUtils.ShowGamepadTextInput(inputMode,
            EGamepadTextInputLineMode.k_EGamepadTextInputLineModeSingleLine,
            field == setLevelInput ? "Level" : field == zoneTransportInput ? "Zone ID" : field == goldInput ? "Gold Quantity" : "Text",
            128,
            field.text);
    }

    private void OnGamepadTextInputDismissed(GamepadTextInputDismissed_t callback)
    {
        // The target is taken and cleared first, so each dismissal fills at most one field and a
        // later dismissal cannot write into an old target.
        TMP_InputField field = gamepadKeyboardTarget;
        gamepadKeyboardTarget = null;

        // A cancelled keyboard leaves the field unchanged.
        if (field == null || !callback.m_bSubmitted)
        {
            return;
        }

        string text;
        // m_unSubmittedText gives the length to read. The field is updated only when Steam returns
        // the text successfully.
        if (SteamUtils.GetEnteredGamepadTextInput(out text, callback.m_unSubmittedText))
        {
            field.text = text;
        }
    }

}
