/*
 * An NPC variant whose frame step moves at its own speed and skips stealth, visibility and base
 * inhabitant updates, running only the speech bubble countdown.
 */
using UnityEngine;

public class NonAnimatedItem : NPC
{
    

    protected override void UpdateFunctions()
    {
        if (journeyLength > 0)
        {
            // Speed is the doubled "spd" value; for example, speed 2 over journeyLength 4 after
            // 0.1 seconds gives 0.05.
            float distCovered = (Time.time - startTime) * speed / journeyLength;
            
            transform.position = Vector2.Lerp(transform.position, new Vector2(gotoX, gotoY), distCovered);


            SetMovingDirection();
        }
        
        SetSpriteLayer();
        SpeechBubbleCountdown();
        
        UpdateIndicators();
        
        IndicateDead();
        IndicateQuestAvailableOrTurnIn();
        
        ShowBuffs();
        
        if (isNPC || isWorldObject)
        {
            if (selectionCircle.activeInHierarchy)
            {
                npcInteractionUI.SetActive(true);
            }
            else
            {
                npcInteractionUI.SetActive(false);
            }
        }
    }
}
