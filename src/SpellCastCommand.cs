using MiniJSON;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spell casts travel over the update socket, not the command socket, so they depend on
/// OpenUpdateSocket having succeeded.
/// </summary>
public class SpellCastCommand
{
    private int spellTypeId;     //  what we are casting, spell or dart
    private string targetType;   //  player, enemy, mob
    private long targetId;       //  PlayerID, MobID, EnemyID
    private long spellId;        //  players stats , spells and enemies
    /// <summary>
    /// Cast target coordinates go to the server as floats; the example shows values such as 1.5 and
    /// 2.5.
    /// </summary>
    private float castToX;       //  pointer x location to send to the server
    private float castToY;       //  pointer y location to send to the server

    public SpellCastCommand(int spellTypeId, string targetType, long targetId, long spellId, float castToX, float castToY)
    {
        this.spellTypeId = spellTypeId;
        this.targetType = targetType;
        this.targetId = targetId;
        this.spellId = spellId;
        this.castToX = castToX;
        this.castToY = castToY;
    }

    // **************************************************
    //  The SpellCast Command
    // **************************************************
    //  START COMMAND EXAMPLE
    //
    //  {
    //      "command" : "sc",
    //      "spellTypeId" : 0,
    //      "targetType" : "enemy",
    //      "targetId" : 12,
    //      "spellId" : 4,
    //      "castToX" : 1.5,
    //      "castToY" : 2.5,
    //      "zoneID" : 1
    //  }
    //
    //  END COMMAND EXAMPLE
    //
    public void Send()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("command", "sc");
        dict.Add("spellTypeId", spellTypeId);
        dict.Add("targetType", targetType);
        dict.Add("targetId", targetId);
        dict.Add("spellId", spellId);
        dict.Add("castToX", castToX);
        dict.Add("castToY", castToY);
        // zoneID comes from the current hero at send time, not from construction time.
        dict.Add("zoneID", Hero.current.zoneId);
        string command = Json.Serialize(dict);

        try
        {
            // Failures are only logged; the cast is silently lost.
            Communicator.current.SendToUpdateSocket(command);
        }

        catch (System.Exception e)
        {
            Debug.Log("SpellCastCommand.Send Exception: " + e);
        }
    }
}
