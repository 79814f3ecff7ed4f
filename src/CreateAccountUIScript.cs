/*
 * Runs an account-creation screen: it checks first name, last name, email, password and nickname,
 * then posts them as JSON to the global account server. Each check method sets a per-field OK flag
 * and an OK/X status label. Submit needs all five flags, checks lengths and email again, then
 * starts SubmitToServer, which hands the parsed reply to Process to store credentials in Account
 * and PlayerPrefs and load the Login scene. On a Steam Deck, selecting a field opens Steam's
 * gamepad keyboard, and the dismissal callback writes the text back into the field recorded as the
 * target.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using MiniJSON;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CreateAccountUIScript : MonoBehaviour {
    /// <summary>
    /// The email field doubles as the account username: Submit copies its text into username.
    /// </summary>
    public TMP_InputField fnameInput, lnameInput, emailInput, passwordInput, passwordConfirmationInput, nicknameInput;
    public TMP_Text errorText;
    public Toggle save;
    public TMP_Text nickNameStatusText, firstNameStatusText, lastNameStatusText, usernameStatusText, passwordStatusText;
    public Toggle savePasswordToggle;
    public Button submitButton, backButton;
    
    /// <summary>
    /// Field that the open gamepad keyboard will fill; set by TryShowKeyboard and cleared by
    /// OnGamepadTextInputDismissed.
    /// </summary>
    private TMP_InputField gamepadKeyboardTarget;
    /// <summary>
    /// Kept so OnDestroy can dispose it; stays null when Steam was not initialized in Awake.
    /// </summary>
    private Callback<GamepadTextInputDismissed_t> gamepadTextInputDismissed;
    /// <summary>
    /// Snapshot of the inputs taken in Submit; SubmitToServer and Process read these rather than
    /// the live fields.
    /// </summary>
    string fname, lname, username, password, nickname;
    /// <summary>
    /// All start false, so any field never checked blocks Submit until its check method runs.
    /// </summary>
    bool isNickNameOK = false, isFirstNameOK = false, isLastNameOK = false, isEmailOK = false, isPasswordOK = false;
    const int _minPasswordLength = 6;
    public RectTransform safeArea;

    public void ExitGame() {
        Application.Quit ();
    }
    
    /// <summary>
    /// Each field's onSelect opens the gamepad keyboard in the matching mode, with masked password
    /// mode for both password fields; the first-name keyboard is also opened at once on start.
    /// </summary>
    void Start () {
        fnameInput.onSelect.AddListener(delegate(string _) { TryShowKeyboard(fnameInput, EGamepadTextInputMode.k_EGamepadTextInputModeNormal); });
        lnameInput.onSelect.AddListener(delegate(string _) { TryShowKeyboard(lnameInput, EGamepadTextInputMode.k_EGamepadTextInputModeNormal); });
        passwordInput.onSelect.AddListener(delegate(string _) { TryShowKeyboard(passwordInput, EGamepadTextInputMode.k_EGamepadTextInputModePassword); });
        passwordConfirmationInput.onSelect.AddListener(delegate(string _) { TryShowKeyboard(passwordConfirmationInput, EGamepadTextInputMode.k_EGamepadTextInputModePassword); });
        emailInput.onSelect.AddListener(delegate(string _) { TryShowKeyboard(emailInput, EGamepadTextInputMode.k_EGamepadTextInputModeNormal); });
        nicknameInput.onSelect.AddListener(delegate(string _) { TryShowKeyboard(nicknameInput, EGamepadTextInputMode.k_EGamepadTextInputModeNormal); });
        TryShowKeyboard(fnameInput, EGamepadTextInputMode.k_EGamepadTextInputModeNormal);
        return;
    }

    /// <summary>
    /// Awake runs before this, so the selection only highlights the field and does not start text
    /// editing.
    /// </summary>
    void OnEnable() {
        fnameInput.Select();
    }

    void Update () {
        TabToNext();
    }
    
    /// <summary>
    /// Turning off shouldActivateOnSelect lets navigation select a field without entering edit
    /// mode; onSelect still fires, which is what opens the gamepad keyboard.
    /// </summary>
    void Awake() {
        SetSafeArea();
        fnameInput.shouldActivateOnSelect = false;
        lnameInput.shouldActivateOnSelect = false;
        emailInput.shouldActivateOnSelect = false;
        passwordInput.shouldActivateOnSelect = false;
        passwordConfirmationInput.shouldActivateOnSelect = false;
        nicknameInput.shouldActivateOnSelect = false;

        if (SteamManager.Initialized) {
            gamepadTextInputDismissed = Callback<GamepadTextInputDismissed_t>.Create(OnGamepadTextInputDismissed);
        }
    }

    /// <summary>
    /// Unregisters the Steam callback; the null check covers the case where Steam was not
    /// initialized.
    /// </summary>
    void OnDestroy() {
        gamepadTextInputDismissed?.Dispose();
    }
    
    /// <summary>
    /// Converts the pixel safe area into normalized anchors, e.g. on a 1920-wide screen a safe area
    /// from x=48 to x=1872 gives anchorMin.x 0.025 and anchorMax.x 0.975.
    /// </summary>
    void SetSafeArea() {
        var min = Screen.safeArea.position;
        var max = Screen.safeArea.position + Screen.safeArea.size;
        min.x /= Screen.width;
        min.y /= Screen.height;
        max.x /= Screen.width;
        max.y /= Screen.height;
        safeArea.anchorMin = min;
        safeArea.anchorMax = max;
    }
    
    /// <summary>
    /// Tab release cycles focus: first name, last name, email, password, confirmation, nickname,
    /// then back to first name. Nothing happens if no field is focused or no keyboard is present.
    /// OnPointerClick is needed because selection alone does not activate editing here.
    /// </summary>
    void TabToNext() {
        if (Keyboard.current != null) {
            if (Keyboard.current.tabKey.wasReleasedThisFrame) {
                if (fnameInput.isFocused) {
                    EventSystem.current.SetSelectedGameObject(lnameInput.gameObject, null);
                    lnameInput.OnPointerClick(new PointerEventData(EventSystem.current));
                } else if (lnameInput.isFocused) {
                    EventSystem.current.SetSelectedGameObject(emailInput.gameObject, null);
                    emailInput.OnPointerClick(new PointerEventData(EventSystem.current));
                } else if (emailInput.isFocused) {
                    EventSystem.current.SetSelectedGameObject(passwordInput.gameObject, null);
                    passwordInput.OnPointerClick(new PointerEventData(EventSystem.current));
                } else if (passwordInput.isFocused) {
                    EventSystem.current.SetSelectedGameObject(passwordConfirmationInput.gameObject, null);
                    passwordConfirmationInput.OnPointerClick(new PointerEventData(EventSystem.current));
                } else if (passwordConfirmationInput.isFocused) {
                    EventSystem.current.SetSelectedGameObject(nicknameInput.gameObject, null);
                    nicknameInput.OnPointerClick(new PointerEventData(EventSystem.current));
                } else if (nicknameInput.isFocused) {
                    EventSystem.current.SetSelectedGameObject(fnameInput.gameObject, null);
                    fnameInput.OnPointerClick(new PointerEventData(EventSystem.current));
                }
            }
        }
    }
    
    public void CheckFirstName() {
        StartCoroutine(CheckFirstNameCoroutine());
    }
    
    /// <summary>
    /// StartCoroutine runs this body synchronously up to the yield, so the flag and label change in
    /// the same call. Any non-empty text passes, including whitespace.
    /// </summary>
    IEnumerator CheckFirstNameCoroutine() {
        if(fnameInput.text.Length > 0) {
            isFirstNameOK = true;
            firstNameStatusText.color = Color.green;
            firstNameStatusText.text = "OK";
        }
        else {
            isFirstNameOK = false;
            firstNameStatusText.color = Color.red;
            firstNameStatusText.text = "X";
        }
        yield return null;
    }
    
    public void CheckLastName() {
        StartCoroutine(CheckLastNameCoroutine());
    }
    
    /// <summary>
    /// Same rule as the first name: non-empty text passes.
    /// </summary>
    IEnumerator CheckLastNameCoroutine() {
        if(lnameInput.text.Length > 0) {
            isLastNameOK = true;
            lastNameStatusText.color = Color.green;
            lastNameStatusText.text = "OK";
        }
        else {
            isLastNameOK = false;
            lastNameStatusText.color = Color.red;
            lastNameStatusText.text = "X";
        }
        yield return null;
    }

    /// <summary>
    /// An empty nickname starts no request, so the previous flag and label stay as they were.
    /// </summary>
    public void CheckNickName() {
        if(nicknameInput.text.Length > 0) {
            StartCoroutine(CheckNickNameCoroutine());
        }
    }
    
    /// <summary>
    /// The nickname goes in the URL path and no body is given, so this is a GET request. The reply
    /// is read as a boolean: true marks the nickname as rejected. The length test after the
    /// response also rejects a field emptied while the request was pending.
    /// </summary>
    IEnumerator CheckNickNameCoroutine() {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("nickName", nicknameInput.text);
        string jsonString = Json.Serialize (data);
        Debug.Log("CreateAccountUIScript.CheckNickName: nickname string: "+jsonString);
        
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers["Content-Type"] = "application/json";
        headers["Accept"] = "application/json";
        byte[] pData = Encoding.UTF8.GetBytes(jsonString.ToCharArray());
        
        string url = "https://global.game-accounts.example/api/account/nickname/"+nicknameInput.text;
        WWW www = new WWW (url, null, headers);
        yield return www;

        Debug.Log("CreateAccountUIScript.CheckNickName: WWW Data: "+www.text);

        if(bool.Parse(www.text) || nicknameInput.text.Length < 1) {
            isNickNameOK = false;
            nickNameStatusText.color = Color.red;
            nickNameStatusText.text = "X";
        }
        else {
            isNickNameOK = true;
            nickNameStatusText.color = Color.green;
            nickNameStatusText.text = "OK";
        }
    }
    
    public void CheckPassword () {
        StartCoroutine (CheckPasswordCoroutine ());
    }
    
    /// <summary>
    /// Passes only when the password has at least _minPasswordLength characters and equals the
    /// confirmation, e.g. "abc123" with "abc123" passes, while "abc12" fails on length. One status
    /// label covers both fields.
    /// </summary>
    public IEnumerator CheckPasswordCoroutine () {
        if (passwordInput.text.Length >= _minPasswordLength && passwordInput.text == passwordConfirmationInput.text) {
            isPasswordOK = true;
            passwordStatusText.color = Color.green;
            passwordStatusText.text = "OK";
        } else {
            isPasswordOK = false;
            passwordStatusText.color = Color.red;
            passwordStatusText.text = "X";
        }
        yield return null;
    }
    
    /// <summary>
    /// The flags gate the first branch; the field rules are then applied again to the current text,
    /// and their messages build up in errorText. The nickname rule here is stricter than
    /// CheckNickName: "A" can get an OK label but still fails with the two-character message.
    /// </summary>
    public void Submit() {
        if(isFirstNameOK && isLastNameOK && isEmailOK && isPasswordOK && isNickNameOK) {
            bool readyToSend = true;
            fname = fnameInput.text;
            lname = lnameInput.text;
            username = emailInput.text;
            password = passwordInput.text;
            nickname = nicknameInput.text;

            errorText.text = "";
            
            string email = emailInput.text;
            if (!IsValidEmail(email)) {
                readyToSend = false;
                errorText.text += "Invalid email address entered. ";
            }
            if(passwordInput.text.Length < _minPasswordLength) {
                readyToSend = false;
                errorText.text += "Password must be at least 6 characters long. ";
            }
            if(fname.Length < 1) {
                readyToSend = false;
                errorText.text += "You must enter a First Name. ";
            }
            if(lname.Length < 1) {
                readyToSend = false;
                errorText.text += "You must enter a Last Name. ";
            }
            if(nickname.Length < 2) {
                readyToSend = false;
                errorText.text += "You must enter a Nickname of at least 2 characters. ";
            }
            
            if(readyToSend) {
				// Any saved password is cleared before the request; Process may save a new one
				// from the reply.
				errorText.text = "Creating account...";
                Account.storedPassword = false;
                if(PlayerPrefs.HasKey("password")) {
                    PlayerPrefs.DeleteKey("password");
                }
                StartCoroutine(SubmitToServer());
            }
        }
        else {
            errorText.text = "Please fix any items with a red X";
        }
    }
    
    /// <summary>
    /// returnStored mirrors the save toggle and is sent to the server; Process saves a
    /// storedPassword from the reply when one is present.
    /// </summary>
    private IEnumerator SubmitToServer() {
        if(save.isOn) {
            Account.returnStored = true;
        }
        else {
            Account.returnStored = false;
        }

        Debug.Log("CreateAccountUIScript->SubmitToServer Running");

        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("username", username);
        data.Add("password", password);
        data.Add("firstName", fname);
        data.Add("lastName", lname);
        data.Add("nickname", nickname);
        data.Add("returnStored", Account.returnStored);
        string jsonString = Json.Serialize (data);

        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers["Content-Type"] = "application/json";
        headers["Accept"] = "application/json";
        byte[] pData = Encoding.UTF8.GetBytes(jsonString.ToCharArray());

        string url = "https://global.game-accounts.example/api/account";
        WWW www = new WWW (url, pData, headers);
        yield return www;

        // These two checks only add messages; the coroutine still goes on to parse the reply.
        if (www.error != null) {
            errorText.text += "Unable to communicate with global server: " + www.error +"\n";
            Debug.Log("Unable to communicate with global server: "+ www.error);
        }

        if(www.text.Length < 1) {
            errorText.text += "Global server did not respond properly: response null." +"\n";
            Debug.Log("Global server did not respond properly: response null.");
        }

        // The "as" cast yields null when the reply is not a JSON object.
        Dictionary<string, object> loginResults = Json.Deserialize (www.text) as Dictionary<string, object>;
        www.Dispose ();

        Process (loginResults);
    }
    
    /// <summary>
    /// Success needs a "success" key holding a boolean. On true it stores the credentials in
    /// Account, saves the username to PlayerPrefs, saves storedPassword only when it is non-empty,
    /// and returns to Login. On false it shows the server's clientMessage. Without the key it shows
    /// a generic communication error.
    /// </summary>
    private void Process(Dictionary<string, object> dict) {
        if (dict.ContainsKey("success")) {
            bool status = (bool) dict ["success"];
            if (status) {
                Debug.Log("Logged in successfully");

                Account.username = username;
                Account.password = password;
                Account.storedPassword = false;

                PlayerPrefs.SetString("username", username);
                if (dict.ContainsKey("storedPassword")) {
                    string passWord = (string)dict ["storedPassword"];
                    if(passWord.Length > 0) {
                        Debug.Log("Saving stored password");
                        PlayerPrefs.SetString("password", passWord);
                    }
                }

                SceneManager.LoadScene("Login");
            } else {
                Debug.Log("Create account failed: " + dict["clientMessage"]);
                errorText.text = "Create account failed: " + dict["clientMessage"];
            }
        } else {
            Debug.Log("Create account failed: received bad reply from global server");
            errorText.text = "Create account failed: Unabled to communicate with server. Please try again";
        }
    }
    
    /// <summary>
    /// Returns to the Login scene without sending anything.
    /// </summary>
    public void GoBack () {
        SceneManager.LoadScene("Login");
    }

    public void CheckUsername() {
        StartCoroutine(CheckUsernameCoroutine());
    }
    
    /// <summary>
    /// The username is the email, so validity is judged by IsValidEmail alone.
    /// </summary>
    IEnumerator CheckUsernameCoroutine() {
        if(IsValidEmail(emailInput.text)) {
            isEmailOK = true;
            usernameStatusText.color = Color.green;
            usernameStatusText.text = "OK";
        }
        else {
            isEmailOK = false;
            usernameStatusText.color = Color.red;
            usernameStatusText.text = "X";
        }
        yield return null;
    }
    
    /// <summary>
    /// Set by DomainMapper, because a Regex match evaluator cannot report failure through its
    /// return value; reset at the start of every IsValidEmail call.
    /// </summary>
    bool invalid = false;

    private bool IsValidEmail(string strIn) {
        invalid = false;
        if (String.IsNullOrEmpty(strIn))
            return false;

        // Use IdnMapping class to convert Unicode domain names.
        try {
            strIn = Regex.Replace(strIn, @"(@)(.+)$", this.DomainMapper, RegexOptions.None);
        }
        catch (UnityException) {
            return false;
        }

        if (invalid)
            return false;

        // Return true if strIn is in valid e-mail format.
        try {
            return Regex.IsMatch(strIn,
                @"^(?(\"")(\"".+?(?<!\\)\""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))" +
                @"(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$",
                RegexOptions.IgnoreCase);
        }
        catch (UnityException) {
            return false;
        }
    }

    /// <summary>
    /// Groups[1] is the "@" and Groups[2] the domain; if IdnMapping rejects the domain, invalid is
    /// set and the domain is returned unchanged.
    /// </summary>
    private string DomainMapper(Match match) {
        // IdnMapping class with default property values.
        IdnMapping idn = new IdnMapping();

        string domainName = match.Groups[2].Value;
        try {
            domainName = idn.GetAscii(domainName);
        }
        catch (ArgumentException) {
            invalid = true;
        }
        return match.Groups[1].Value + domainName;
    }

    /// <summary>
    /// Acts only on a Steam Deck with Steam initialized. The prompt title is picked by which field
    /// was passed, input is limited to 128 characters, and the field's current text is shown as the
    /// starting value.
    /// </summary>
    private void TryShowKeyboard(TMP_InputField field, EGamepadTextInputMode inputMode) {
        if(SteamManager.Initialized && SteamUtils.IsSteamRunningOnSteamDeck()) {
            gamepadKeyboardTarget = field;
            SteamUtils.ShowGamepadTextInput(inputMode, EGamepadTextInputLineMode.k_EGamepadTextInputLineModeSingleLine, field == passwordInput ? "Password" : field == passwordConfirmationInput ? "Confirm Password" : field == fnameInput ? "First Name" : field == lnameInput ? "Last Name" : field == emailInput ? "Email Address" : field == nicknameInput ? "Nickname" : "Text", 128, field.text);
        }
    }

    /// <summary>
    /// The target is cleared before any return, so a later dismissal cannot write into a stale
    /// field. A cancelled keyboard leaves the field unchanged, and text is written only when Steam
    /// returns the submitted input.
    /// </summary>
    private void OnGamepadTextInputDismissed(GamepadTextInputDismissed_t callback)
    {
        TMP_InputField target = gamepadKeyboardTarget;
        gamepadKeyboardTarget = null;

        if (target == null || !callback.m_bSubmitted) {
            return;
        }

        if (SteamUtils.GetEnteredGamepadTextInput(out string newText, callback.m_unSubmittedText)) {
            target.text = newText;
        }
    }
}
