/*
 * When the scene starts, opens the secure command connection and runs the login exchange. It then
 * loads character selection on success or the server list on failure.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class WindsLogin : MonoBehaviour
{
	// Use this for initialization
	void Start () {

        var socket = new SocketLogin();
        socket.OpenSecureSocket();

        if (socket.Login())
        {
            SceneManager.LoadScene("CharacterSelect", LoadSceneMode.Single);
        }
        else
        {
            Debug.Log("WindsLogin->Process->SocketLogin Failed");
            SceneManager.LoadScene("Servers", LoadSceneMode.Single);
        }
	}
}
