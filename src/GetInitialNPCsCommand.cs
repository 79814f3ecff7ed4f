/*
 * Builds a JSON request with the command "gin" and writes it to the command channel on
 * construction. No reply is read, and a failed write is only logged.
 */
using System.Collections.Generic;
using UnityEngine;

public class GetInitialNPCsCommand
{
    public GetInitialNPCsCommand()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("command", "gin");
        string command = MiniJSON.Json.Serialize(dict);
        Debug.Log("GetInitialNPCsCommand->Get: Sending command: " + command);
        try
        {
            CommandComm.WriteLine(command);
        }
        catch (System.Exception e)
        {
            Debug.Log("GetCharacter->Get Exception: " + e);
        }
    }
}
