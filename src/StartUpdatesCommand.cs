/*
 * Writes the "su" command to the command channel as soon as the object is constructed, without
 * waiting for a reply. A failed write is logged and then swallowed.
 */
using MiniJSON;
using System.Collections.Generic;
using UnityEngine;

public class StartUpdatesCommand
{

    private System.Net.Sockets.TcpClient client;
    private SSLWriter commandWriter;

    public StartUpdatesCommand()
    {
        // Construction alone sends the request, so every new instance sends one "su". Each later
        // call to Send sends another.
        Send();
    }

    // **************************************************
    //  The StartUpdates Command
    // **************************************************
    //  START COMMAND EXAMPLE
    //
    //  {
    //      "command" : "su"   
    //  }
    //
    //  END COMMAND EXAMPLE
    //
    public void Send()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("command", "su");
        string command = Json.Serialize(dict);

        try
        {
            CommandComm.WriteLine(command);
        }

        catch (System.Exception e)
        {
            Debug.Log("StartUpdates.Send Exception: " + e);
        }
    }
}
