/*
 * Fetches the game's server list from a global web service using the account's credentials, then
 * builds one panel per server under a parent object. ServersScreenUIScript starts the request on
 * Start and again on Refresh, decodes the JSON and fills each panel's fields before calling
 * SetText. Choosing a panel's Login copies its address and ports into static SocketLogin fields
 * and loads the ServerLogin scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Steamworks;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using MiniJSON;

/// <summary>
/// Holds one server entry; ProcessServers assigns every public data field before calling SetText,
/// which only copies them into the UI.
/// </summary>
public class ServerPanelScript : MonoBehaviour {
    public Text nameText, charactersText, populationText, locationText, typeText, statusText;
    public Button selectButton;
    public string serverName, server, location;
    public int characters, population, commport, updatecommport;
    public bool test, online;
    void Start() {
    }
    void Update() {
    }
    public void Login() {
        Debug.Log("Logging in to: " + serverName);
        // Static fields survive the scene change that follows, which is how the chosen endpoint is
        // carried forward.
        SocketLogin.windsserver = server;
        SocketLogin.windsserverport = commport;
        SocketLogin.windsupdateport = updatecommport;
        SceneManager.LoadScene("ServerLogin");
    }
    public void SetText() {
        nameText.text = serverName;
        charactersText.text = characters.ToString();
        populationText.text = population.ToString();
        locationText.text = location;
        if (test) { typeText.text = "Test";}
        else { typeText.text = "Normal";}
        // An offline server's button is made non-interactable, so Login cannot be triggered from
        // that panel.
        if (online) { selectButton.interactable = true;statusText.color = Color.green;statusText.text = "Online";}
        else { selectButton.interactable = false;statusText.color = Color.red;statusText.text = "Offline"; }
    }

    public void ExitGame() {
        Application.Quit();
    }

}

public class ServersScreenUIScript : MonoBehaviour {
    public Toggle showTest;
    public GameObject serverPanelPrefab, serverPanelParent;
    public Text errorText;
    IDictionary<string, object> serversDict = new Dictionary<string, object> { };
    /// <summary>
    /// Acts as a flag: it is raised once, by the first displayed panel, so only that panel receives
    /// selection.
    /// </summary>
    private int serverCount = 0;
    public void ExitGame() {
        Debug.Log("Quitting");
        Application.Quit();
    }
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(GetServers());
    }

    // Update is called once per frame
    void Update()
    {
        // Polled every frame so any login error set elsewhere appears without extra wiring.
        errorText.text = SocketLogin.socketLoginError;
    }
    IEnumerator GetServers() {
        Debug.Log("GetServers Class called");
        Dictionary<string, string> headers = new Dictionary<string, string>();
        // Builds a Basic auth value from "username:password" as Latin-1 bytes in base64; for
        // example "a:b" gives bytes 61 3A 62, encoded as "YTpi".
        string encodedCreds = System.Convert.ToBase64String(System.Text.Encoding.GetEncoding("ISO-8859-1").
        GetBytes(Account.username + ":" + Account.password));
        headers["Authorization"] = "Basic " + encodedCreds;
        headers["Stored-Password"] = Account.storedPassword.ToString();
        WWW www = new WWW("https://global.gameservers.example/api/server", null, headers);
		// Suspends until the request finishes; the body is read into s before Dispose releases the
		// request.
		yield return www;
		string s = www.text;
		www.Dispose();
		StartCoroutine(ProcessServers(s));
    }
    IEnumerator ProcessServers(string s) {
        serversDict = Json.Deserialize(s) as IDictionary<string, object>;
        yield return null;
        // A null result from Deserialize, as with a body that is not a JSON object, ends processing
        // before the error check.
        if (serversDict == null) {
            Debug.Log("ServersScreenUIScript received an unreadable server list from global server");
            yield break;
        }
        if (serversDict.ContainsKey("error")) {
            Debug.Log("ServersScreenUIScript received error from global server: " + serversDict["error"]);
            SceneManager.LoadScene("Login");
            yield break;
        }
        // Each top-level key is a server name and its value must be a JSON object; a missing field
        // or wrong type throws on the casts below.
        foreach (KeyValuePair<string, System.Object> i in serversDict) {
            Dictionary<string, System.Object> thisDict = (Dictionary<string, System.Object>)i.Value;
            // Test servers are listed only when the showTest toggle is on.
            if ((bool)thisDict["test"] == false || showTest.isOn == true){
            GameObject thisPanel = Instantiate(serverPanelPrefab);
            thisPanel.transform.SetParent(serverPanelParent.transform, false);
            thisPanel.GetComponent<ServerPanelScript>().serverName = i.Key;
            thisPanel.GetComponent<ServerPanelScript>().server = (string)thisDict["server"];
            // MiniJSON yields whole numbers as boxed Int64, so they are unboxed to Int64 first;
            // unboxing straight to int would throw InvalidCastException.
            thisPanel.GetComponent<ServerPanelScript>().characters = (int)(Int64)thisDict["characters"];
            thisPanel.GetComponent<ServerPanelScript>().population = (int)(Int64)thisDict["population"];
            thisPanel.GetComponent<ServerPanelScript>().location = (string)thisDict["location"];
            thisPanel.GetComponent<ServerPanelScript>().test = (bool)thisDict["test"];
            thisPanel.GetComponent<ServerPanelScript>().online = (bool)thisDict["online"];
            thisPanel.GetComponent<ServerPanelScript>().commport = (int)(Int64)thisDict["commPort"];
            thisPanel.GetComponent<ServerPanelScript>().updatecommport = (int)(Int64)thisDict["updatePort"];
            thisPanel.GetComponent<ServerPanelScript>().SetText();
            if (serverCount == 0) {
                thisPanel.GetComponent<ServerPanelScript>().selectButton.Select();
                serverCount++;
            }
            }
            // Yields once per entry, spreading panel creation over several frames.
            yield return null;
        
        }
    }
    public void Refresh() {
        // Destroy takes effect at the end of the frame, and new panels only appear after the next
        // request returns.
        foreach (Transform child in serverPanelParent.transform) {
            GameObject.Destroy(child.gameObject);
        }
        StartCoroutine(GetServers());
    }
}
