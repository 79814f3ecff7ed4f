using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;

//  This class shows the dig prompt when the hero reaches a treasure spot
//  and opens the treasure dig panel for it.

public class TreasureLandscapeScript : MonoBehaviour
{
    public GameObject interactionUI;    
    public Button digButton;
    public int treasureID;

    void Start()
    {
        
    }

    void OnTriggerEnter2D(Collider2D selected)
    {
        if(gameObject.activeInHierarchy == true)//only allow interaction when this marker is in scene
        {
            // The prompt is not shown while the dig panel is already open. Any collider entering
            // triggers this, not only the hero.
            if(UI.current.treasureDigPanel.activeInHierarchy == false)
            {
                interactionUI.SetActive(true);
                // Moves focus to the dig button only when a gamepad is connected, so it can be
                // pressed without a mouse.
                if(Gamepad.all.Count > 0)
                {
                    digButton.Select();
                }
                
            }
        }
    }

    void OnTriggerExit2D(Collider2D selected)
    {
        // Hides the prompt for any collider leaving, so another object leaving can hide it while
        // the hero is still inside.
        interactionUI.SetActive(false);
    }

    public void OpenTreasureUI()
    {
        UI.current.OpenTreasureDigPanel(treasureID);
    }
}
