/*
 * Toggles the ship's edge colliders to open or close each side. For each side, the full-entry
 * method disables the side collider and both gangplank colliders. The gangplank method disables
 * only the side collider and enables the gangplank pair, leaving those two active. Both Disable
 * methods for a side enable all three colliders, so they have the same effect and either one
 * undoes either Allow call. The fields are used without null checks, so all six must be assigned
 * before any of these methods is called.
 */
using UnityEngine;

//  This is a simple Ship class, it will handle all methods related to opening the side of the ship when colliding with a dock

public class Ship : MonoBehaviour
{
    public EdgeCollider2D portCollider;
    public EdgeCollider2D starboardCollider;

    public EdgeCollider2D portGangplankAllowCollider1;
    public EdgeCollider2D portGangplankAllowCollider2;

    public EdgeCollider2D starboardGangplankAllowCollider1;
    public EdgeCollider2D starboardGangplankAllowCollider2;

    public void Start()
    {
      
    }

    void Update()
    {
        
    }
    
    //  Port Side Section:

    public void AllowPortsideEntry()
    {
        portCollider.enabled = false;
        portGangplankAllowCollider1.enabled = false;
        portGangplankAllowCollider2.enabled = false;
    }
    
    public void DisablePortsideEntry()
    {
        portCollider.enabled = true;
        portGangplankAllowCollider1.enabled = true;
        portGangplankAllowCollider2.enabled = true;
        
    }
    
    //  Starboard Side Section:

    public void AllowStarboardsideEntry()
    {
        starboardCollider.enabled = false;
        starboardGangplankAllowCollider1.enabled = false;
        starboardGangplankAllowCollider2.enabled = false;
    }

    public void DisableStarboardsideEntry()
    {
        starboardCollider.enabled = true;
        starboardGangplankAllowCollider1.enabled = true;
        starboardGangplankAllowCollider2.enabled = true;
    }

    //Gangplank Code Methods:
    
    public void AllowPortSideGangplankEntry()
    {
        portCollider.enabled = false;
        portGangplankAllowCollider1.enabled = true;
        portGangplankAllowCollider2.enabled = true;
    }
    
    public void DisablePortSideGangplankEntry()
    {
        portCollider.enabled = true;
        portGangplankAllowCollider1.enabled = true;
        portGangplankAllowCollider2.enabled = true;
    }
    
    public void AllowStarboardSideGagplankEntry()
    {
        starboardCollider.enabled = false;
        starboardGangplankAllowCollider1.enabled = true;
        starboardGangplankAllowCollider2.enabled = true;
    }
    
    public void DisableStarboardSideGagplankEntry()
    {
        starboardCollider.enabled = true;
        starboardGangplankAllowCollider1.enabled = true;
        starboardGangplankAllowCollider2.enabled = true;
    }
}
