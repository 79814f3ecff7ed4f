/*
 * Fades a sprite to half opacity while any inhabitant is inside its trigger and restores full
 * opacity when the last one leaves, using triggerCount to count those inside. Inhabitants and
 * spell effects that enter are sent to the midground and put back on their layers when they leave.
 */
using UnityEngine;

public class Crate : NonAnimatedItem
{
    public SpriteRenderer spriteRendererToFade;
    public int triggerCount = 0;

    void OnTriggerEnter2D(Collider2D selected)
    {
        //if the indivdual is an inhabitant, fade the crate and send the inhabitant to mid ground
        if(selected?.gameObject?.GetComponent<Inhabitant>() != null)
        {
            triggerCount = triggerCount+=1;
            spriteRendererToFade.color = new Color(1,1,1,0.5f);
        }
        selected?.gameObject?.GetComponent<Inhabitant>()?.SendToMidground();
        selected?.gameObject?.GetComponent<SpellEffect>()?.SendToMidground();
    }

    void OnTriggerExit2D(Collider2D selected)
    {
       if(selected?.gameObject?.GetComponent<Inhabitant>() != null)
        {
            triggerCount = triggerCount-=1;
            float k = 1.0f;

            // Other inhabitants are still inside, so the fade stays and the method returns here.
            if(triggerCount > 0)
            {
               return;
            }

            spriteRendererToFade.color = new Color(k,k,k,1);
        }
        selected?.gameObject?.GetComponent<Inhabitant>()?.SendToPreviousMajorLayer();
        selected?.gameObject?.GetComponent<SpellEffect>()?.SendToForeground();
    }
    
}
