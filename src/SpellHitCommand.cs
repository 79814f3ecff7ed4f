using MiniJSON;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unlike casts, spell hits go over the command socket with no reply read.
/// </summary>
public class SpellHitCommand {

    private int spellTypeId;     //  what we are casting, spell or dart
    private string targetType;   //  player, enemy, mob
    private long targetId;       //  PlayerID, MobID, EnemyID
    private long spellId;      //  players stats , spells and enemies

    /// <summary>
    /// client and commandWriter are never assigned here.
    /// </summary>
    private System.Net.Sockets.TcpClient client;
    private SSLWriter commandWriter;

    public SpellHitCommand(int spellTypeId, string targetType, long targetId, long spellId)
    {
        this.spellTypeId = spellTypeId;
        this.targetType = targetType;
        this.targetId = targetId;
        this.spellId = spellId;
    }

    // **************************************************
    //  The SpellHit Command
    // **************************************************
    //  START COMMAND EXAMPLE
    //
    //  {
    //      "command" : "sh",
    //      "spellTypeId" : 0,
    //      "targetType" : "enemy",
    //      "targetId" : 12,
    //      "spellId" : 4
    //  }
    //
    //  END COMMAND EXAMPLE
    //
    public void Send()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("command", "sh");
        dict.Add("spellTypeId", spellTypeId);
        dict.Add("targetType", targetType);
        dict.Add("targetId", targetId);
        dict.Add("spellId", spellId);
        string command = Json.Serialize(dict);

        try
        {
            // A write failure inside SSLWriter is caught there and forces a log-off, so this catch
            // sees only other errors.
            CommandComm.WriteLine(command);
        }

        catch (System.Exception e)
        {
            Debug.Log("SpellHitCommand->Send Exception: " + e);
        }
    }
}
