using MiniJSON;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sends the "gc" request from the constructor, so building an instance blocks until the server
/// replies or the call throws.
/// </summary>
public class GetCharacter
{
    private long characterId;
    private Dictionary<string, object> responseDict;

    public GetCharacter(long characterId)
    {
        this.characterId = characterId;
        Get();
    }

    // **************************************************
    //  The GET Command
    // **************************************************
    //  START COMMAND EXAMPLE
    //
    //  {
    //      "command" : "gc",
    //      "characterId" : 1
    //  }
    //
    //  END COMMAND EXAMPLE
    //
    public void Get()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("command", "gc");
        dict.Add("characterId", characterId);
        string command = MiniJSON.Json.Serialize(dict);
        Debug.Log("GetCharacter->Get: Sending command: " + command);
        responseDict = new Dictionary<string, object>();

        // Send the request to the server and interpret the raw responsestr and parse it according to the command sent.
        try
        {
            // Any exception from the round trip or the parse is caught and only logged, leaving
            // Hero.playerData unchanged.
            string responseStr = CommandComm.WriteAndRead(command);
            Debug.Log("GetCharacter->Get: Socket Server Response: " + responseStr);
            responseDict = MiniJSON.Json.Deserialize(responseStr) as Dictionary<string, object>;
            // If the reply is not a JSON object, the "as" cast yields null and Hero.playerData is
            // set to null.
            Hero.playerData = responseDict;
        }
        catch (System.Exception e)
        {
            Debug.Log("GetCharacter->Get Exception: " + e);

        }
    }
}
