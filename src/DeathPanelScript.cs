/*
 * Death screen offering three respawn choices. Each choice sends a JSON "respawn" command through
 * CommandComm with a one-letter target: "h" for home, "s" for spirit catcher or "c" for
 * checkpoint.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MiniJSON;
using System;

public class DeathPanelScript : MonoBehaviour
{

    public Button checkPointButton;
    public Button homeButton;
    public Button spiritCatcherButton;

    bool updateChosen;

    void OnEnable()
    {
        homeButton.Select();

        // The checkpoint button is activated for instanced, leveled zones; this method never
        // deactivates it.
        if(ZoneManager.current.zoneScript.instanced && ZoneManager.current.zoneScript.leveled)
        {
            checkPointButton.gameObject.SetActive(true);
        }
    }

    public void RespawnAtHome()
    {

        Send("h");
    }

    public void RespawnAtSpiritCatcher()
    {
        Send("s");
    }

    public void RespawnAtCheckpoint()
    {
        Send("c");
    }

    /// <summary>
    /// Serializes {"command":"respawn","to":to}. A write failure is only logged, so the panel shows
    /// no error.
    /// </summary>
    private void Send(string to)
    {
        Dictionary<string, object> cmd = new Dictionary<string, object>();
        cmd.Add("command", "respawn");
        cmd.Add("to", to);
        String command = Json.Serialize(cmd);

        try
        {
            CommandComm.WriteLine(command);

        }
        catch (Exception e)
        {
            Debug.Log("DeathPanelScript->Send Exception: " + e);
        }
    }

} //End of DeathPanelScript Class
