/*
 * Drives the player search panel. While the panel is enabled, the Player action map is turned off
 * so typing does not move the character. Half a second after opening, the search field is focused
 * if a gamepad is connected. Search clears the old rows and sends a JSON "ps" command carrying the
 * field text. Process receives the reply, keyed by player id, and builds one result row per entry.
 * For gamepad users it selects the first row's party button, or returns focus to the field when
 * the reply is empty.
 */
using Steamworks;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.InputSystem;

public class PlayerSearchScript : MonoBehaviour
{
    /// <summary>
    /// The focus delay counts down from this value, measured in seconds of frame time.
    /// </summary>
    private const float _focusTime = 0.5f;         //half a second to activate text input field focus
    /// <summary>
    /// Set in Awake, so the latest instance to wake is the one reachable from outside.
    /// </summary>
    public static PlayerSearchScript current;
    public InputField searchField;
    public GameObject searchResult;
    public GameObject searchResultParent;
    public Image controllerCloseImage;

    /// <summary>
    /// The text captured when Search runs; Send reads it later, so edits made after pressing search
    /// are not sent.
    /// </summary>
    private string search;
    /// <summary>
    /// A value above zero means the focus delay is still counting down; zero means it has already
    /// fired or is off.
    /// </summary>
    private float timeRemaining;

    // Update is called once per frame
    void Update()
    {
        SetInputFocusOnTimer();
        ShowHideCloseControllerIcon();
    }

    // Awake is called when the script instance is being loaded
    void Awake()
    {
        current = this;
    }

    private void OnEnable()
    {
        // Disabling the Player map here and re-enabling it in OnDisable keeps gameplay input off
        // exactly while the panel is open.
        UI.current.controls.Player.Disable();
        // The countdown restarts on every enable, so each opening of the panel gets its own focus
        // delay.
        timeRemaining = _focusTime;
    }

    private void OnDisable()
    {
        UI.current.controls.Player.Enable();
    }

    private void ShowHideCloseControllerIcon()
    {
        if (Gamepad.all.Count > 0)
        {
            controllerCloseImage.gameObject.SetActive(true);
            if (UI.current.isDSController)
                controllerCloseImage.sprite = UI.current.psOSprite;
            else
                controllerCloseImage.sprite = UI.current.xboxBSprite;
        }
        else
        {
            controllerCloseImage.gameObject.SetActive(false);
        }
    }

    //Input fields will only stay highlighted and focused if we use the old Button onClick method with a small timer method like this
    private void SetInputFocusOnTimer()
    {
        // Once the timer has reached zero, each later frame returns at once, so the field is
        // focused at most once per opening.
        if (timeRemaining <= 0)
            return;
        timeRemaining -= Time.deltaTime;
        // The timer is pinned to zero so it stops here, even when one frame's deltaTime overshoots
        // it.
        if (timeRemaining <= 0)
        {
            timeRemaining = 0;
            if (Gamepad.all.Count > 0)
                searchField.ActivateInputField();
        }
    }

    public void Search()
    {
        search = searchField.text;
        Debug.Log("PlayerSearchScript searching for: " + search);
        // Old rows are destroyed before the request goes out, so results from different searches
        // never mix.
        ClearResults();
        StartCoroutine(Send());
    }

    /// <summary>
    /// The coroutine sends the request at once and then just waits one frame; it does not wait for
    /// or read the reply.
    /// </summary>
    IEnumerator Send()
    {
        var data = new Dictionary<string, object>();
        // The request body is a two-key object, for example {"command":"ps","s":"ana"}.
        data.Add("command", "ps");
        data.Add("s", search);           //string to search
        string jsonString = MiniJSON.Json.Serialize(data);
        try
        {
            CommandComm.WriteLine(jsonString);
        }
        catch (System.Exception ex)
        {
            Debug.Log("PlayerSearchScript->Send Exception: " + ex);
        }
        yield return null;
    }

    void ClearResults()
    {
        // Destroy only takes effect at the end of the frame, so the old rows stay in the hierarchy
        // until then.
        foreach (Transform child in searchResultParent.transform)
        {
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Expects each key to be a player id as text, and each value to be a dictionary with "n"
    /// (name) and "l" (level).
    /// </summary>
    public void Process(Dictionary<string, object> entries)
    {
        StartCoroutine(ProcessPlayers(entries));
    }

    IEnumerator ProcessPlayers(Dictionary<string, object> entries)
    {
        int count = 0;
        foreach (KeyValuePair<string, object> entry in entries)
        {
            Debug.Log("ID: " + entry.Key);
            // Each value is cast directly to a dictionary, so an entry of another shape throws and
            // stops the rest of the rows.
            var zoneDictionary = (Dictionary<string, object>)entry.Value;
            Debug.Log("Name: " + zoneDictionary["n"]);
            GameObject search = Instantiate(searchResult, searchResultParent.transform, false);
            PlayerSearchResultScript searchResultScript = search.GetComponent<PlayerSearchResultScript>();
            searchResultScript.inhabitantName = (string)zoneDictionary["n"];
            // Ids arrive as dictionary keys, which are strings, so they are parsed to long; a key
            // that is not numeric throws FormatException.
            searchResultScript.id = long.Parse(entry.Key);
            // MiniJSON returns whole numbers boxed as long, so the value must be unboxed as long
            // before it is narrowed to int; a direct (int) cast would throw InvalidCastException.
            searchResultScript.level = (int)(long)zoneDictionary["l"];
            searchResultScript.SetText();

            //select the first result if there is at least one
            if (count < 1)
            {
                if (Gamepad.all.Count > 0)
                {
                    Debug.Log("Setting " + searchResultScript.inhabitantName + " button as focus");
                    searchResultScript.partyButton.Select();
                }
            }
            count++;

            // Creates one row per frame, so a long result list fills in over several frames
            // instead of all at once.
            yield return null;
        }

        // An empty reply sends focus back to the search field; this runs whether or not a gamepad
        // is connected.
        if (count == 0)
            searchField.ActivateInputField();
    }
}
