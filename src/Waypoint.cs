/*
 * Serializable map point tied to a zone. The two-coordinate constructor reads the zone from
 * Hero.current, so a current hero must exist when it is called.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class Waypoint
{
    public float x;
    public float y;
    public int zoneID;
    public int questID = 0;
    public int goalID = 0;

    public Waypoint(float x, float y)
    {
        this.x = x;
        this.y = y;
        this.zoneID = Hero.current.zoneId;
    }

    public Waypoint(float x, float y, int zoneID)
    {
        this.x = x;
        this.y = y;
        this.zoneID = zoneID;
    }
}
