/*
 * Sends a logout request over the command channel and reads no reply.
 */
using MiniJSON;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LogOutCommand
{
    // **************************************************
    //  Send the command to the server
    // **************************************************
    //  START COMMAND EXAMPLE
    //
    //  {
    //      "command" : "logout"
    //  }
    //
    //  END COMMAND EXAMPLE
    //
    public void Send()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("command", "logout");

        Debug.Log("LogOutCommand->Send: Sending Log Out Command");
        var command = Json.Serialize(dict);
        Debug.Log("LogOutCommand->Send: Sending Log Out Command: " + command);

        try
        {
            CommandComm.WriteLine(command);
        }

        catch (System.Exception e)
        {
            // The local teardown runs only when the write throws. It ends the command channel,
            // empties both the player and NPC lists, then loads the Login scene. After a
            // successful write none of this happens here.
            Debug.Log("LogOutCommand->Send Exception: " + e);
            Debug.Log("LogOutCommand->Send Clearing Global varaibles");
            CommandComm.End();
            Debug.Log("LogOutCommand->Send Clearing Players and Enemies Lists");
            ActivePlayers.current.Clear();
            ActiveNPCs.current.Clear();
            Debug.Log("LogOutCommand->Send Returning to Login Screen");
            SceneManager.LoadScene("Login", LoadSceneMode.Single);
        }
    }
}
