using MiniJSON;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The request runs in the constructor; Get only returns the stored reply.
/// </summary>
public class GetCharacters
{
    private Dictionary<string, object> responseDict;

    public GetCharacters()
    {
        Process();
    }

    private void Process()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("command", "getcharacters");
        string command = Json.Serialize(dict);
        Debug.Log("GetCharacters->Get: Sending command: " + command);
        responseDict = new Dictionary<string, object>();

        // Send the request to the server and interpret the raw responsestr and parse it according to the command sent.
        string responseStr = CommandComm.WriteAndRead(command);
        Debug.Log("GetCharacters->Get: Socket Server Response: " + responseStr);
        // A reply that is not a JSON object leaves responseDict null, which Get then returns.
        responseDict = Json.Deserialize(responseStr) as Dictionary<string, object>;
    }

    public Dictionary<string, object> Get()
    {
        return responseDict;
    }
}
