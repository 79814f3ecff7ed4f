/*
 * Trigger zone that sends inhabitants and spell effects entering it to the midground. On exit,
 * inhabitants go back to their previous major layer and spell effects to the foreground. For the
 * hero only, it swaps the active landscape collider while the hero is inside: the behind collider
 * is turned off and the in-front one turned on, and exit reverses both.
 */
using UnityEngine;

public class Rigging : MonoBehaviour
{
    public SpriteRenderer riggingFore;
    public SpriteRenderer riggingAft;
    public Collider2D collisionColliderLandscapeBehind;
    public Collider2D collisionColliderLandscapeInFront;

    public int triggerCount;

    void Start()
    {
        
    }

    void Update()
    {
        
    }
    
    void OnTriggerEnter2D(Collider2D selected)
    {
        // Null when the collider has no Inhabitant; comparing with true counts that as not the
        // hero.
        System.Nullable<bool> isHero = selected?.gameObject?.GetComponent<Inhabitant>()?.isHero;
        if (isHero == true)
        {
            // Either collider may be left unassigned; each is toggled only when set.
            if(collisionColliderLandscapeBehind != null)
            {
                collisionColliderLandscapeBehind.enabled = false;
            }
            if(collisionColliderLandscapeInFront != null)
            {
                collisionColliderLandscapeInFront.enabled = true;
            }
        }

        selected?.gameObject?.GetComponent<Inhabitant>()?.SendToMidground();
        selected?.gameObject?.GetComponent<SpellEffect>()?.SendToMidground();
    }

    void OnTriggerExit2D(Collider2D selected)
    {
        System.Nullable<bool> isHero = selected?.gameObject?.GetComponent<Inhabitant>()?.isHero;
        if(isHero == true)
        {
            if(collisionColliderLandscapeBehind != null)
            {
                collisionColliderLandscapeBehind.enabled = true;
            }
            if(collisionColliderLandscapeInFront != null)
            {
                collisionColliderLandscapeInFront.enabled = false;
            }
        }
        selected?.gameObject?.GetComponent<Inhabitant>()?.SendToPreviousMajorLayer();
        selected?.gameObject?.GetComponent<SpellEffect>()?.SendToForeground();
    }
}
