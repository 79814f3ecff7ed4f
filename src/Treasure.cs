/*
 * Serializable record of one treasure hunt: map pieces are collected toward a full map, then the
 * treasure is dug to a set depth. PopulateFromDict fills it from parsed server data. AddPiece and
 * UpdateDepthDug advance progress and notify the UI, and the two completion properties compare
 * that progress against the targets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

[System.Serializable]
public class Treasure
{
    public const float _interactDistance = 2;

    public int id;
    public string name;
    public string description;
    public int mapPieces;
    public int mapPiecesAcquired;
    public int depth;
    public int depthDug;
    public int goldAwarded;
    public int zoneID;

    public float x;
    public float y;

    public int completeMapZoneTriggerID;    // Trigger which should have been pulled once collecting all pieces

    // client/server vars
    public bool treasureClaimed;    // once a client starts digging or collecting, treasure is claimed to prevent digging by multiple parties


    public bool digComplete
    {
        get
        {
            // True once depthDug reaches depth. With depth 5, a depthDug of 5 or 6 gives true and
            // 4 gives false.
            if (depthDug >= depth) return true;
            return false;
        }
        set
        {
            // Setting true raises depthDug to depth. Setting false changes nothing.
            if (value && depthDug < depth) depthDug = depth;
        }
    }

    public bool mapComplete
    {
        get
        {
            if (mapPiecesAcquired >= mapPieces) return true;
            return false;
        }
        set
        {
            // Same one-way rule as digComplete: true raises mapPiecesAcquired to mapPieces, and
            // false is ignored.
            if (value && mapPiecesAcquired < mapPieces) mapPiecesAcquired = mapPieces;
        }
    }

    public void PopulateFromDict(Dictionary<string, object> treasureDict)
    {
        // Keys not listed here are ignored. Keys missing from the dictionary leave their fields
        // unchanged.
        foreach(KeyValuePair<string,object> entry in treasureDict)
        {
            if(entry.Key == "id")
            {
                // Integers arrive boxed as long and must be unboxed as long before narrowing,
                // because unboxing straight to int throws InvalidCastException. Floats arrive as
                // double in the same way.
                id = (int)(long)entry.Value; 
            }
            else if(entry.Key == "name")
            {
                name = (string)entry.Value;
            }
            else if (entry.Key == "description")
            {
                description = (string)entry.Value;
            }
            else if (entry.Key == "mapPieces")
            {
                mapPieces = (int)(long)entry.Value;
            }
            else if (entry.Key == "mapPiecesAcquired")
            {
                mapPiecesAcquired = (int)(long)entry.Value;
            }
            else if (entry.Key == "depth")
            {
                depth = (int)(long)entry.Value;
            }
            else if(entry.Key == "depthDug")
            {
                depthDug = (int)(long)entry.Value;
            }
            else if (entry.Key == "zoneID")
            {
                zoneID = (int)(long)entry.Value;
            }
            else if (entry.Key == "x")
            {
                x = (float)(double)entry.Value;
            }
            else if (entry.Key == "y")
            {
                y = (float)(double)entry.Value;
            }
            else if (entry.Key == "completeMapZoneTriggerID")
            {
                completeMapZoneTriggerID = (int)(long)entry.Value;
            }
            else if (entry.Key == "treasureClaimed")
            {
                treasureClaimed = (bool)entry.Value;
            }
        }

        Debug.Log("Treasure->PopulateFromDict: Added treasure: " + name);
    }

    public void AddPiece()
    {
        // Capped at mapPieces, so pieces beyond the total are dropped.
        if(mapPiecesAcquired < mapPieces)
        {
            mapPiecesAcquired++;
        }


        // Checked after the increment, so the alert also appears on calls made when the map was
        // already full. Example: with 3 pieces and 2 acquired, one call gives 3/3 and shows the
        // alert.
        if (mapComplete)
        {
            UI.current.SlideInAlert((int)ClientMessage.MessageSubType.treasure, "Treasure Map Complete", name);
        }

    }

    public void UpdateDepthDug(int amount)
    {
        // Not capped at depth; digComplete reads true once the sum reaches it.
        depthDug += amount;

        // The dig panel is refreshed only while it is visible.
        if (UI.current.treasureDigPanel.activeInHierarchy)
        {
            TreasureDigUIScript.current.UpdateDepth();
        }
    }
}
