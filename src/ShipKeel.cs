/*
 * Marker component; WaveScript finds a ship keel by checking for it.
 */
using UnityEngine;

public class ShipKeel : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
