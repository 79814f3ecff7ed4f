/*
 * Resumes a session: Start opens a secure socket and logs in, then on success sets up the chosen
 * character and loads the zone scene, and on failure returns to the Servers scene.
 */
using MiniJSON;
using System.Net.Sockets;
using UnityEngine.SceneManagement;
using UnityEngine;

public class QuickResumeScript : MonoBehaviour
{
	private void Start()
	{
		SocketLogin socketLogin = new SocketLogin();
		socketLogin.OpenSecureSocket();
		if (socketLogin.Login())
		{
			LoadLevel();
		}
		else
		{
			Debug.Log("WindsLogin->Process->SocketLogin Failed");
			SceneManager.LoadScene("Servers");
		}
	}

	void LoadLevel()
	{
		Debug.Log("Logging into character id: " + Account.currentCharacterID);
		// The constructor does all the setup work with the server; the object is not kept.
		SetupPlayer setupPlayer = new SetupPlayer(Account.currentCharacterID);
		Debug.Log("Zone ID to load: " + LoginScreenUIScript.resumeZoneID);
		// The scene name comes from ZoneTypes for the zone id stored by the login screen.
		string zoneToLoad = ZoneTypes.GetZone(LoginScreenUIScript.resumeZoneID);
		Debug.Log("Zone Name to load: " + zoneToLoad);
		SceneManager.LoadScene(zoneToLoad);
	}
}
