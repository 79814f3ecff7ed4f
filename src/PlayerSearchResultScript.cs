/*
 * Backs one row in the player search results: it holds a found player's name, id and level, and
 * shows "name Level: n" once SetText is called. PartyInvite runs three local checks in order and
 * stops with an alert at the first that fails: self-invite, caller not the party leader, target
 * already in the party. If all pass, it sends a JSON "pti" command with the target id over
 * CommandComm. The friend, message, guild and ignore handlers only show "coming soon" alerts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerSearchResultScript : MonoBehaviour
{
    public Text playerText;
    public string inhabitantName;
    /// <summary>
    /// The id is compared against the hero's inhabitantID and the party roster, and it is what the
    /// invite command sends.
    /// </summary>
    public long id;
    public int level;
    public Button partyButton;


    public void SetText()
    {
        playerText.text = inhabitantName + " Level: " + level.ToString();
    }

    public void PartyInvite()
    {
        // These checks all run on the client before anything is sent, so a failed check never
        // reaches the server.
        if (Hero.current.inhabitantID == id)
        {
            UI.current.Alert("You cannot invite yourself to a party.");
            return;
        }
        
        //verify this person making the request isthe party leader
        if(Party.current.GetLeaderID() != Hero.current.inhabitantID)
        {
            UI.current.Alert("Only the party leader can invite new members.");
            return;
        }

        // Without this check, an existing member could be invited again.
        if(Party.current.Contains(id))
        {
            UI.current.Alert("This player is already a party member.");
            return;
        }
        
        Debug.Log("Sending party invite to character id: " + id);
        UI.current.Alert("Inviting " + inhabitantName + " to party");
        // The request body is a two-key JSON object, for example {"command":"pti","id":42}.
        var data = new Dictionary<string, object>();
        data.Add("command", "pti");
        data.Add("id", id);
        string jsonString = MiniJSON.Json.Serialize(data);
        // A failed write is only logged, but the "Inviting" alert above has already been shown, so
        // the user still sees that message.
        try
        {
            CommandComm.WriteLine(jsonString);
        }
        catch (System.Exception ex)
        {
            Debug.Log("PlayerSearchResultScript->PartyInvite Exception: " + ex);
        }
    }

    public void Friend()
    {
        UI.current.Alert("Friends coming soon!");
    }

    public void Message()
    {
        UI.current.Alert("Messages coming soon!");
    }

    public void GuidInvite()
    {
        UI.current.Alert("Guilds coming soon!");
    }

    public void AddToIgnore()
    {
        UI.current.Alert("Ignore List coming soon!");
    }
}
