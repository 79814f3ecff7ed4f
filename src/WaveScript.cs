/*
 * Moves a wave sprite right at speed units per second once startMoving is set, and destroys it
 * past x 200. When it touches a ship keel, it moves onto that ship's foreground landscape layer.
 * When it touches another wave, it reorders the pair so the lower wave draws on top.
 */
using System;
using UnityEngine;

public class WaveScript : MonoBehaviour
{
    public int direction = 2;
    public float speed = 20f;
    public bool startMoving = false;

    void Start()
    {
        
    }

    void Update()
    {
        if(startMoving == true)
        {
            // At speed 20 and 60 frames a second, this moves about 0.33 units per frame.
            transform.position = new Vector2(transform.position.x+(speed*Time.deltaTime), transform.position.y);
        }
       
        
        if(transform.position.x > 200)
        {
            Destroy(gameObject);//Destroy the wave, once it gets to the end
        }
    }

    void OnTriggerEnter2D(Collider2D selected)
    {
        if(selected?.gameObject?.GetComponent<ShipKeel>() != null)
        {
            // Takes the part of the sprite's sorting layer name before the first dot, so Ship.Hull
            // gives Ship, and falls back to Background when no name is found.
            string majorLayer = selected?.gameObject?.GetComponentInParent<SpriteRenderer>()?.sortingLayerName?.Split('.')[0] ?? "Background";
            SendToForeground(majorLayer);
        }       
        else if(selected?.gameObject.GetComponent<WaveScript>() != null)
        {
            SortWaves(this.gameObject, selected?.gameObject);
        }
    }

    //  This mehtod will help sort layer order for waves, bringing them into the foreground
    public void SortWaves(GameObject wave1, GameObject wave2)
    {
        //swap wave layers
        if(wave1.transform.position.y < wave2.transform.position.y)
        {
            // The wave with the lower y draws above the other: if wave2 is at order 3, a lower
            // wave1 gets order 4.
            wave1.GetComponent<SpriteRenderer>().sortingOrder = wave2.GetComponent<SpriteRenderer>().sortingOrder+1;
            return;
        }
            wave2.GetComponent<SpriteRenderer>().sortingOrder = wave1.GetComponent<SpriteRenderer>().sortingOrder+1;
            return;
    }
    
    public void SendToForeground(string majorLayer)
    {
        gameObject.GetComponent<SpriteRenderer>().sortingLayerName = majorLayer + ".LandscapeFore";
    }

    public void RandomizeSpeedSlow()
    {
        float d = UnityEngine.Random.Range (0.1f, 0.5f);
        speed = speed*d;
    }

    public void RandomizeSpeed()
    {
        float d = UnityEngine.Random.Range (0.8f, 1.2f);
        speed = speed*d;
    }


}
