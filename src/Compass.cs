/*
 * Maps eight compass points to index constants 0–7, running clockwise from north, with short
 * labels in the same order. It also holds two sets of angle constants and a check for whether two
 * directions are neighbours. The labels, indices and angles are plain lookups, and nothing here
 * keeps state beyond these shared static values.
 */
using UnityEngine;
using System.Collections.Generic;

public class Compass : MonoBehaviour
{
    /// <summary>
    /// The labels are ordered so that index i matches the constant with value i, so
    /// direction[_southWest] is "sw".
    /// </summary>
    public static List<string> direction = new List<string>() {
        "n",
        "ne",
        "e",
        "se",
        "s",
        "sw",
        "w",
        "nw"
    };

    /// <summary>
    /// Each clockwise step adds 1 to the index, so neighbouring directions differ by 1 modulo 8.
    /// </summary>
    public const int _north = 0;
    public const int _northEast = 1;
    public const int _east = 2;
    public const int _southEast = 3;
    public const int _south = 4;
    public const int _southWest = 5;
    public const int _west = 6;
    public const int _northWest = 7;
    /// <summary>
    /// _max is the highest valid index (7), not the number of directions, so a loop over every
    /// direction must use &lt;= _max.
    /// </summary>
    public const int _max = 7;

    // degrees
    public const float _northDegrees =      270.0f;
    /// <summary>
    /// In this set each clockwise step lowers the angle by 45, from north 270 to north-east 225 and
    /// on down to west 0; north-west then wraps round to 315.
    /// </summary>
    public const float _northEastDegrees =  225.0f;
    public const float _eastDegrees =       180.0f;
    public const float _southEastDegrees =  135.0f;
    public const float _southDegrees =       90.0f;
    public const float _southWestDegrees =   45.0f;
    public const float _westDegrees =         0.0f;
    public const float _northWestDegrees =  315.0f;

    public const float _unityNorthDegrees =      0.0f;   //Used for when positive rotation is counter-clockwise
    /// <summary>
    /// Going counter-clockwise from north, each step adds 45, so north-east ends up at 315 rather
    /// than 45.
    /// </summary>
    public const float _unityNorthWestDegrees =  45.0f;
    public const float _unityWestDegrees =       90.0f;
    public const float _unitySouthWestDegrees = 135.0f;
    public const float _unitySouthDegrees =     180.0f;
    public const float _unitySouthEastDegrees = 225.0f;
    public const float _unityEastDegrees =      270.0f;
    public const float _unityNorthEastDegrees = 315.0f;

    /// <summary>
    /// True when direction2 equals direction1 or is one step either side, a 90-degree span; order
    /// is symmetric.
    /// </summary>
    public static bool Within90Degrees(int direction1, int direction2)
    {
        // Each case accepts the direction itself and its two index neighbours, and north and
        // north-west wrap across 0 and 7. For example, (1, 2) is true but (1, 3) is false, and (0,
        // 7) is true.
        switch (direction1)
        {
        case _north:     // north
            if (direction2 == _northWest || direction2 == _north || direction2 == _northEast)
                return true;
            else
                return false;
        case _northEast:     // northEast
            if (direction2 == _north || direction2 == _northEast || direction2 == _east)
                return true;
            else
                return false;
        case _east:     // east
            if (direction2 == _northEast || direction2 == _east || direction2 == _southEast)
                return true;
            else
                return false;
        case _southEast:     // southEast
            if (direction2 == _east || direction2 == _southEast || direction2 == _south)
                return true;
            else
                return false;
        case _south:     // south
            if (direction2 == _southEast || direction2 == _south || direction2 == _southWest)
                return true;
            else
                return false;
        case _southWest:     // southWest
            if (direction2 == _south || direction2 == _southWest || direction2 == _west)
                return true;
            else
                return false;
        case _west:     // west
            if (direction2 == _southWest || direction2 == _west || direction2 == _northWest)
                return true;
            else
                return false;
        case _northWest:     // northWest
            if (direction2 == _west || direction2 == _northWest || direction2 == _north)
                return true;
            else
                return false;
        // If direction1 is outside 0–7 the result is false. If direction2 is out of range it
        // matches no case list, so that is false too.
        default:
            return false;
        }
    }
}
