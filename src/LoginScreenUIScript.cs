/*
 * Drives the login screen: at start it restores saved credentials from PlayerPrefs, and on login
 * it posts the username, password, two saved-password flags and the game ID as JSON to the global
 * account service. GlobalProcess reads the reply to store a returned key, fill the static Account
 * and SocketLogin fields and choose the next scene. The quick-resume path needs character, port
 * and zone values above zero to go straight to the QuickResume scene. Scene changes are deferred:
 * setting nextScene and exiting lets Update fade both audio sources before loading. On Steam Deck,
 * selecting a field opens the Steam gamepad keyboard, and its dismissal callback writes the text
 * back.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using Steamworks;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using MiniJSON;

public class LoginScreenUIScript : MonoBehaviour
{
    /// <summary>
    /// Zone to resume in, set from the login reply only on the quick-resume path; being static, it
    /// survives the scene load.
    /// </summary>
    public static int resumeZoneID = 0;
    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened instance.
    /// </summary>
    public static LoginScreenUIScript current;
    public TMP_InputField usernameInput;
    public TMP_InputField passwordInput;
    public Button quickResumeButton;
    public Button optionsButton;
    public TMP_Text messageText;
    public Toggle save;
    public TMP_Text versionText;
    string initialPass = "";
    /// <summary>
    /// Set by QuickResume before Login and cleared only by a failed reply; GlobalProcess reads it
    /// to choose between the quick-resume and normal routes.
    /// </summary>
    bool quickResume = false;
    /// <summary>
    /// While true, Update lowers the audio each frame and loads nextScene once music volume is zero
    /// or below.
    /// </summary>
    bool exiting = false;
    /// <summary>
    /// Volume drop per second; at 2, a source starting at volume 1 reaches zero in about half a
    /// second.
    /// </summary>
    public float fade = 2f;
    public AudioSource music;
    public AudioSource beach;
    public AudioClip uiSelect;
    public AudioClip uiPress;
    string nextScene = "";
    public RectTransform safeArea;
    public GameObject optionsPanel;
    /// <summary>
    /// Field the open Steam gamepad keyboard is editing; cleared when the dismissal callback
    /// arrives.
    /// </summary>
    TMP_InputField gamepadKeyboardTarget;

    /// <summary>
    /// Held in a field so the registration lives until OnDestroy disposes it; it stays null when
    /// Steam was not initialised.
    /// </summary>
    Callback<GamepadTextInputDismissed_t> gamepadTextInputDismissed;

    void Awake()
    {
        current = this;
        // Applied once here; the anchors do not follow later resolution or orientation changes.
        SetSafeArea();

        // Listen for gamepad text input callback
        if (SteamManager.Initialized)
        {
            gamepadTextInputDismissed = Callback<GamepadTextInputDismissed_t>.Create(OnGamepadTextInputDismissed);
        }
    }

    void OnDestroy()
    {
        // Dispose of callback if component is destroyed
        gamepadTextInputDismissed?.Dispose();
    }

    void OnEnable()
    {
        quickResumeButton.Select();
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    void Update()
    {
        // Enter fires on release but numpad Enter fires on press; both start a quick-resume login
        // rather than a plain Login.
        if (Keyboard.current.enterKey.wasReleasedThisFrame || Keyboard.current.numpadEnterKey.wasPressedThisFrame)
        {
            QuickResume();
        }
        // Tab only swaps focus between the two fields; when neither has focus, nothing happens.
        if (Keyboard.current.tabKey.wasReleasedThisFrame)
        {
            if (usernameInput.isFocused)
            {
                passwordInput.Select();
                passwordInput.ActivateInputField();
            }
            else if (passwordInput.isFocused)
            {
                usernameInput.Select();
                usernameInput.ActivateInputField();
            }
        }
        if (exiting == true)
        {
            // Both sources drop by the same amount, but only music volume decides when the scene
            // loads.
            if (music.volume > 0)
            {
                music.volume -= fade * Time.deltaTime;
                beach.volume -= fade * Time.deltaTime;
            }
            else
            {
                SceneManager.LoadScene(nextScene);
            }
        }
    }

    public void ControlsUpdate()
    {
        var count = Gamepad.all.Count;
    }

    void Start()
    {
        // Keeps the Communicator object across the scene loads this screen starts;
        // Communicator.current must already be set when Start runs.
        DontDestroyOnLoad(Communicator.current.gameObject);
        usernameInput.text = PlayerPrefs.GetString("username");
        passwordInput.text = PlayerPrefs.GetString("password");
        // Snapshot of the stored password, taken before the user edits anything.
        initialPass = passwordInput.text;

        // Both keys are needed to tick the save toggle; a stored password without a username
        // leaves it off.
        if (PlayerPrefs.HasKey("username") && PlayerPrefs.HasKey("password"))
        {
            usernameInput.text = PlayerPrefs.GetString("username");
            passwordInput.text = PlayerPrefs.GetString("password");
            save.isOn = true;
        }
        else if (PlayerPrefs.HasKey("username"))
        {
            usernameInput.text = PlayerPrefs.GetString("username");
        }

        // Selecting a field, including by gamepad navigation, opens the Steam keyboard; the
        // password field uses password mode so input is masked.
        usernameInput.onSelect.AddListener((_) => TryShowKeyboard(usernameInput, EGamepadTextInputMode.k_EGamepadTextInputModeNormal)); ;
        passwordInput.onSelect.AddListener((_) => TryShowKeyboard(passwordInput, EGamepadTextInputMode.k_EGamepadTextInputModePassword));

        SetVersion();
    }

    void SetSafeArea()
    {
        // Converts the pixel safe rectangle to 0..1 anchors; for example, a safe area at (0,48) of
        // size 1920x1032 on a 1920x1080 screen gives anchorMin (0, 0.044) and anchorMax (1, 1).
        Vector2 anchorMin = Screen.safeArea.position;
        Vector2 anchorMax = Screen.safeArea.position + Screen.safeArea.size;
        anchorMin.x /= Screen.width;
        anchorMin.y /= Screen.height;
        anchorMax.x /= Screen.width;
        anchorMax.y /= Screen.height;

        safeArea.anchorMin = anchorMin;
        safeArea.anchorMax = anchorMax;
    }

    void SetVersion()
    {
        // Built from the static client numbers; for example, major 1, minor 4 and build 27 give
        // "Version 1.4 Build 27".
        this.versionText.text = "Copyright Jane Doe / Northwind Games Version " + Game._clientMajor.ToString() + "." + Game._clientMinor.ToString() + " Build " + Game._clientBuild.ToString();
    }

    public void Login()
    {
        this.messageText.text = "Logging in...";
        // The username is saved on every attempt, before the server answers and whatever the save
        // toggle says.
        PlayerPrefs.SetString("username", usernameInput.text);
        // The stored value is the key an earlier reply returned (see GlobalProcess), so an
        // unchanged field sends that key with storedPassword set.
        if (PlayerPrefs.HasKey("username") && PlayerPrefs.HasKey("password") && PlayerPrefs.GetString("password") == passwordInput.text)
        {
            //Same common passwords selected, assume it's okay to return the stored password.
            Account.storedPassword = true;
            Account.returnStored = false;
        }
        else
        {
            if (save.isOn == true)
            {
                Debug.Log("User wants to save password, but is using a different one than stored");
                Account.storedPassword = false;
                // returnStored asks the server for a key, which GlobalProcess saves if the reply
                // includes storedKey.
                Account.returnStored = true;
            }
            else
            {
                Account.storedPassword = false;
                Account.returnStored = false;
                // Without the toggle, any saved key is removed, so the next Start shows an empty
                // password field.
                PlayerPrefs.DeleteKey("password");
            }
        }

        // The request runs as a coroutine; this method returns at once while "Logging in..." is
        // shown.
        StartCoroutine(GlobalServerLogin());
    }

    public void ToggleOptions()
    {
        if (optionsPanel.activeInHierarchy == true)
        {
            optionsPanel.SetActive(false);
        }
        else
        {
            optionsPanel.SetActive(true);
        }
    }

    public void QuickResume()
    {
        // Login never clears this flag; only a failed reply resets it.
        quickResume = true;
        this.Login();
    }

    void TryShowKeyboard(TMP_InputField field, EGamepadTextInputMode inputMode)
    {
        // Check if on Steam Deck and handle accordingly
        if (SteamManager.Initialized && SteamUtils.IsSteamRunningOnSteamDeck())
        {
            // Remembered so the dismissal callback knows which field to fill.
            gamepadKeyboardTarget = field;

            // Show Steam Deck's virtual-keyboard
            SteamUtils.ShowGamepadTextInput(
                inputMode,
                EGamepadTextInputLineMode.k_EGamepadTextInputLineModeSingleLine,
                field == passwordInput ? "Password" : "Email Address",
                128,                // Max input chars
                field.text          // Populate with existing text to edit
            );
            return;
        }
        // Reached when Steam is not initialised; the notice is appended to the current message
        // rather than replacing it.
        if (SteamUtils.IsSteamRunningOnSteamDeck())
        {
            messageText.text = messageText.text + "Steam Manager NOT initialized, make sure steam_appid.txt was manually copied into folder";
        }
    }

    void OnGamepadTextInputDismissed(GamepadTextInputDismissed_t callback)
    {
        // Pop input field from callback
        TMP_InputField currentField = gamepadKeyboardTarget;
        // Cleared before the checks, so a cancelled keyboard also releases the target.
        gamepadKeyboardTarget = null;
        // A cancelled keyboard leaves the field's text unchanged.
        if (currentField == null || !callback.m_bSubmitted)
        {
            return;
        }

        // Apply submitted text to input field
        if (SteamUtils.GetEnteredGamepadTextInput(out string enteredText, callback.m_unSubmittedText))
        {
            // Update input text
            currentField.text = enteredText;
        }
    }


    IEnumerator GlobalServerLogin()
    {
        Debug.Log("Login Class called");
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("username", this.usernameInput.text);
        data.Add("password", this.passwordInput.text);
        data.Add("storedPassword", Account.storedPassword);
        data.Add("returnStored", Account.returnStored);
        data.Add("gameID", Game._gameID);
        string json = Json.Serialize(data);
        Dictionary<string, string> headers2 = new Dictionary<string, string>();
        headers2["Content-Type"] = "application/json";
        headers2["Accept"] = "application/json";
        // Supplying a body makes WWW send a POST with these UTF-8 bytes.
        var body = System.Text.Encoding.UTF8.GetBytes(json.ToCharArray());
        var www = new WWW("https://global.accounts.example/api/account/login/", body, headers2);
        // Suspends the coroutine until the request completes; it resumes on a later frame.
        yield return www;

        // An empty reply is logged; a reply that does not deserialise to an object is reported to
        // the player and ends the attempt.
        if (www.text.Length < 1)
        {
            Debug.Log(".Net Global server did not respond properly: response null.");
        }
        Dictionary<string, object> dict = Json.Deserialize(www.text) as Dictionary<string, object>;
        if (dict == null)
        {
            this.messageText.text = "Login failed: no valid response from server.";
            yield break;
        }

        GlobalProcess(dict);
    }

    void GlobalProcess(Dictionary<string, object> dict)
    {
        // The reply must carry a boolean "login" entry; a missing key or a different type throws
        // before any branch runs.
        if ((bool)dict["login"] == true)
        {
            //login to global account successful
            Account.username = this.usernameInput.text;
            Account.password = this.passwordInput.text;

            // storedKey is saved whenever it is present, whatever the save toggle says.
            if (dict.ContainsKey("storedKey") == true)
            {
                string key = (string)dict["storedKey"];
                Debug.Log("Saving encrypted password");
                PlayerPrefs.SetString("password", key);
            }
            if (quickResume == true)
            {

                // MiniJSON returns whole numbers as Int64, hence the double cast. All four values
                // must be above zero; for example, zoneID 0 sends the player to Servers instead. A
                // missing key throws.
                if (dict["server"] != null && (Int32)(Int64)dict["characterID"] > 0 && (Int32)(Int64)dict["commPort"] > 0 && (Int32)(Int64)dict["updatePort"] > 0 && (Int32)(Int64)dict["zoneID"] > 0)
                {
                    // characterID stays Int64, while the ports and zone are narrowed to Int32.
                    Account.currentCharacterID = (Int64)dict["characterID"];
                    SocketLogin.windsserver = (string)dict["server"];
                    SocketLogin.windsserverport = (Int32)(Int64)dict["commPort"];
                    SocketLogin.windsupdateport = (Int32)(Int64)dict["updatePort"];
                    resumeZoneID = (Int32)(Int64)dict["zoneID"];
                    NextLevel("QuickResume");
                }
                else
                {
                    Debug.Log("No Quick Resume information received");
                    NextLevel("Servers");
                }
            }
            else
            {
                // Without quick resume, a null server leads to the server list; otherwise the
                // ports are stored and ServerLogin follows.
                if (dict["server"] == null)
                {
                    nextScene = "Servers";
                    exiting = true;
                }
                else
                {
                    SocketLogin.windsserver = (string)dict["server"];
                    SocketLogin.windsserverport = (Int32)(Int64)dict["commPort"];
                    SocketLogin.windsupdateport = (Int32)(Int64)dict["updatePort"];
                    nextScene = "ServerLogin";
                    exiting = true;

                }
            }
        }
        else
        {
            // A failed reply must include "message"; without it, the lookup throws.
            Debug.Log("Login failed: " + dict["message"]);
            this.messageText.text = "Login failed: " + dict["message"];
            //login to global account unsuccessful
            quickResume = false;
        }
    }

    /// <summary>
    /// Both assignments are needed together: exiting starts the fade in Update, which loads
    /// nextScene when the fade ends.
    /// </summary>
    void NextLevel(string s)
    {
        nextScene = s;
        exiting = true;
    }

    /// <summary>
    /// Takes the same fade-then-load path as NextLevel.
    /// </summary>
    public void CreateAccount()
    {
        this.nextScene = "CreateAccount";
        this.exiting = true;
    }

    public void ResetPassword()
    {
        StartCoroutine(RequestPasswordResetCoroutine());
    }

    IEnumerator RequestPasswordResetCoroutine()
    {
        Debug.Log("RequestPasswordResetCoroutine called");
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("username", this.usernameInput.text);
        string json = Json.Serialize(data);

        Debug.Log("LoginScreenUIScript.RequestPasswordResetCoroutine: request password reset string: " + json);
        Dictionary<string, string> headers2 = new Dictionary<string, string>();
        headers2["Content-Type"] = "application/json";
        headers2["Accept"] = "application/json";
        var body = System.Text.Encoding.UTF8.GetBytes(json.ToCharArray());
        var www = new WWW("https://global.accounts.example/api/account/requestpasswordresetemail/", body, headers2);
        yield return www;

        // An empty reply ends here with only a log line and leaves messageText unchanged.
        if (string.IsNullOrEmpty(www.text))
        {
            Debug.Log(".Net Global server did not respond properly: response null.");
            yield break;
        }
        Debug.Log("WWW Data: " + www.text);
        Dictionary<string, object> dict = Json.Deserialize(www.text) as Dictionary<string, object>;
        // The server's message is shown as it arrives; a reply that is not a JSON object makes
        // dict null and this line throws.
        messageText.text = (string)dict["message"];
    }
}
