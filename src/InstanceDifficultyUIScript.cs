/*
 * Difficulty prompt that opens after a session row's Start New. Each of its three buttons makes
 * the row stored in sender send a New ei command with difficulty 1, 2 or 3, which the row's
 * SetText later shows as Solo, Co-op or Group. Player movement controls stay disabled while the
 * prompt is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class InstanceDifficultyUIScript : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; InstanceManagerSessionUIScript.StartNew assigns sender through it.
    /// </summary>
    public static InstanceDifficultyUIScript current;
    public InstanceManagerSessionUIScript sender;
    public Button soloButton;

    void Awake()
    {
        current = this;
    }

    void OnEnable()
    {
        soloButton.Select();
        UI.current.controls.Player.Disable();
    }

    void OnDisable()
    {
        UI.current.controls.Player.Enable();
    }

    public void Solo()
    {
        sender.Send((int)InstanceManagerUIScript.EnterInstanceCommand.New, 1);
    }

    public void Coop()
    {
        sender.Send((int)InstanceManagerUIScript.EnterInstanceCommand.New, 2);
    }

    public void Group()
    {
        sender.Send((int)InstanceManagerUIScript.EnterInstanceCommand.New, 3);
    }

    public void Cancel()
    {
        UI.current.CancelInstanceDifficulty();
    }


}
