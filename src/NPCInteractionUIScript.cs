/*
 * Each time the interaction UI becomes enabled, the discuss button takes selection.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class NPCInteractionUIScript : MonoBehaviour
{
    public Button discussButton;

    
    private void OnEnable()
    {
        discussButton.Select();
    }
}
