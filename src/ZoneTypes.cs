/*
 * Maps numeric zone ids to scene names and to display names. Both switches list the same ids, so
 * adding a zone means adding it to both.
 */
using UnityEngine;

public class ZoneTypes : MonoBehaviour
{
    /// <summary>
    /// Returns the scene name for an id. Ids 7, 8 and any id not listed return null, so callers
    /// must check for it. The ids match the zones' _zoneID constants, such as 12 for
    /// SmugglersCoveCoast.
    /// </summary>
    public static string GetZone(int zoneId)
    {
        switch (zoneId) {
            case 1:
                return "Test";
            
            case 2:
                return "AdariHome";
            
            case 3:
                return "SandDungeon";
            
            case 4:
                return "SmugglersCove";
            
            case 5:
                return "WindwardBound";
            
            case 6:
                return "SmugglersCoveCave";
            
            case 9:
                return"CapitalCityDocks";
            
            case 10:
                return"AlwaysFoundShop";
            
            case 11:
                return "CarlsPlace";
            
            case 12:
                return "SmugglersCoveCoast";
            
            default:
                return null;
        }
    }
    
    /// <summary>
    /// Uses the same ids as GetZone but returns spaced, punctuated names for display. Unknown ids
    /// return null.
    /// </summary>
    public static string GetZoneFriendly(int zoneId)
    {
        switch (zoneId) {
            case 1:
                return "Test";
            
            case 2:
                return "Adari Home";
            
            case 3:
                return "Sand Dungeon";
            
            case 4:
                return "Smugglers' Cove";
            
            case 5:
                return "Windward Bound";
            
            case 6:
                return "Smugglers' Cove Cave";
            
            case 9:
                return"Capital City Docks";
            
            case 10:
                return"Always Found Shop";
            
            case 11:
                return "Carl's Place";
            
            case 12:
                return "Smugglers' Cove Coast";
            
            default:
                return null;
        }
    }
}
