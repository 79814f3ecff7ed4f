/*
 * Gives the character button focus when the menu is enabled, but only if a gamepad is connected.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuUIScript : MonoBehaviour
{
    public Button characterButton;

    private void OnEnable()
    {
        if (Gamepad.all.Count > 0)
        {
            characterButton.Select();
        }
    }
}
