/*
 * Shows one party invite and sends the player's answer. The inviter and partyId fields must be set
 * before SetRequestText or Respond, since both read them. Accept and Decline each show an alert,
 * call Respond and then destroy the prompt.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PartyInvitationPromptScript : MonoBehaviour
{
    public string inviter;
    public long partyId;
    public Text requestText;
    public Button acceptButton;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void OnEnable()
    {
        // Selecting Accept on enable gives a controller a default focus.
        acceptButton.Select();
    }

    public void SetRequestText()
    {
        requestText.text = inviter+" has invited you to join a party.";
    }

    public void Accept()
    {
        Debug.Log("Accepted party invite from: "+inviter);
        UI.current.Alert("Accepted party invite from: "+inviter);
        Respond(true);
        Destroy(gameObject);
    }

    public void Decline()
    {
        Debug.Log("Declined party invite from: "+inviter);
        UI.current.Alert("Declined party invite from: "+inviter);
        Respond(false);
        Destroy(gameObject);
    }

    public void Respond(bool response)
    {
        // The answer is a "pta" command holding the inviter, partyId and the accepted flag,
        // serialized with MiniJSON and written as one line through CommandComm.
        Dictionary<string, object> command = new Dictionary<string, object>();
        command.Add("command", "pta");
        command.Add("inviter", inviter);
        command.Add("partyId", partyId);
        command.Add("accepted", response);
        
        string json = MiniJSON.Json.Serialize(command);

        // A failed write is only logged, and Accept and Decline still destroy the prompt.
        try
        {
            CommandComm.WriteLine(json);
        }
        catch (Exception e)
        {
            Debug.Log ("PartyInvitationPromptScript->Respond Exception: "+e);
        }
    }
}
