/*
 * One of the three session rows in the instance manager. InstanceManagerUIScript fills its fields
 * from the server's session list and calls Reset and then SetText. The row's buttons become ei
 * commands written through CommandComm. Continue sends ExistingAsLeader at once, while StartNew
 * hands this row to the difficulty prompt as its sender; the prompt later calls Send with type New
 * and the chosen difficulty.
 */
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;
using UnityEngine.UI;


public class InstanceManagerSessionUIScript : MonoBehaviour
{
    public int transportId;
    public Text description;
    public System.DateTime expires;
    public int session;
    public int zoneID; // Zone containing information for the instance.
    public int instancedZone; // Zone instanced by the player.
    public int difficutly;
    public Button continueButton;
    public Button startNewButton;
    private Dictionary<string, object> commandDict;


    /// <summary>
    /// Values 1, 2 and 3 match the difficulties sent by the prompt's buttons; any other value
    /// leaves the label empty. For example, session 2 with difficutly 3 reads "Session 2)
    /// Difficulty: Group Expires: " followed by the expiry.
    /// </summary>
    public void SetText()
    {
        string difficultyString = "";

        if (difficutly == 1) difficultyString = "Solo";
        if (difficutly == 2) difficultyString = "Co-op";
        if (difficutly == 3) difficultyString = "Group";
        description.text = "Session " + session.ToString() + ") Difficulty: " + difficultyString + " Expires: " + expires.ToString();
    }

    /// <summary>
    /// Leaves only the session number and locks Continue; ProcessSessions unlocks Continue only for
    /// rows found in the server reply.
    /// </summary>
    public void Reset()
    {
        description.text = "Session " + session.ToString() + ")";
        continueButton.interactable = false;


    }

    public void Continue()
    {
        Send((int)InstanceManagerUIScript.EnterInstanceCommand.ExistingAsLeader, 0);
    }

    /// <summary>
    /// sender is assigned after the prompt is shown, so InstanceDifficultyUIScript.current must
    /// already have been set by that script's Awake.
    /// </summary>
    public void StartNew()
    {
        UI.current.CancelInstanceManager();
        UI.current.PromptInstanceDifficulty();
        InstanceDifficultyUIScript.current.sender = this;
    }


    /// <summary>
    /// command, transportId and type are always sent, and the other keys depend on type. New adds
    /// endZone, session and difficulty, ExistingAsLeader adds continueZone, and ExistingFromParty
    /// adds leader. The difficulty argument is used only for New, which is why Continue passes 0.
    /// </summary>
    public void Send(int type, int difficulty)
    {
        Debug.Log("Sending Enter Instance Command Type: " + type.ToString());
        commandDict = new Dictionary<string, object>();
        commandDict.Add("command", "ei");
        commandDict.Add("transportId", transportId);
        commandDict.Add("type", type);

        if (type == (int)InstanceManagerUIScript.EnterInstanceCommand.New)         
        {
            commandDict.Add("endZone", zoneID);
            commandDict.Add("session", session);
            commandDict.Add("difficulty", difficulty);

        }

        if (type == (int)InstanceManagerUIScript.EnterInstanceCommand.ExistingAsLeader)
        {
            commandDict.Add("continueZone", zoneID);
        }

        if (type == (int)InstanceManagerUIScript.EnterInstanceCommand.ExistingFromParty)
        {
            commandDict.Add("leader", Party.current.GetLeaderID());
        }


        string serializedArray = Json.Serialize(commandDict);
        // A failed write is logged and swallowed, so callers get no sign that nothing was sent.
        try
        {
            Debug.Log("InstanceManagerSessionUIScript.Send: sending: " + serializedArray);
            CommandComm.WriteLine(serializedArray);
        }
        catch (System.Exception e)
        {
            Debug.Log("TransportCommand->Send Exception: " + e);
        }

    }
}
