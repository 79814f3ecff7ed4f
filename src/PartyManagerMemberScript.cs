/*
 * One row of the party manager, tied to a slot by partyMemberNumber. Every frame, Update pulls
 * that slot's player into the name, ID and level fields and redraws the label. Slot 4 stands for
 * the leader, and any other number is passed to Party.current.Member. Kick passes the slot number
 * on; MakeLeader acts on the cached ID and sends a "pcl" command after local checks; the remaining
 * buttons only show alerts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PartyManagerMemberScript : MonoBehaviour
{
    
    //4=Party leader
    private const int _leaderNumber=4;
    public int partyMemberNumber;

    public Text playerText;
    
    public string inhabitantName;
    public long inhabitantID;
    public int level;
    
    public void SetText()
    {
        playerText.text=inhabitantName+" Level: "+level.ToString();
    }

    public void GetInfo()
    {
        if(partyMemberNumber==_leaderNumber)
        {
            // The leader slot is filled only when someone else leads; when the hero leads, the
            // fields keep whatever they held before.
            if (Party.current.GetLeaderID() != Hero.current.inhabitantID) //Leader is someone else
            {
                Inhabitant leader=ActivePlayers.current.GetPlayerFromID(Party.current.GetLeaderID()).GetComponent<Inhabitant>();
                SetInfoFromInhabitant(leader);
            }
        }
        else
        {
            Inhabitant partyMember=Party.current.Member(partyMemberNumber);
            SetInfoFromInhabitant(partyMember);
        }
    }

    private void SetInfoFromInhabitant(Inhabitant inh)
    {
        // A null inhabitant, such as an empty slot, leaves the previous values in place.
        if(inh!=null)
        {
            inhabitantID=inh.inhabitantID;
            inhabitantName=inh.inhabitantName;
            level=inh.level;
        }
    }

    public void Kick()
    {
        Party.current.Kick(partyMemberNumber);
    }

    public void MakeLeader()
    {
        //Cannot promote yourself
        if (Hero.current.inhabitantID==inhabitantID)
        {
            UI.current.Alert("You cannot promote yourself to party leader.");
            return;
        }
        
        //Can't promote another member if not leader
        if (Party.current.GetLeaderID() != Hero.current.inhabitantID)
        {
            UI.current.Alert("Only the party leader can choose a new leader.");
            return;
        }
        
        
        Debug.Log("Changing leader to"+inhabitantID.ToString());
        UI.current.Alert("Promoting "+inhabitantName+" to party leader");
        
        // The command carries only the target's inhabitant ID, as cached by the last GetInfo.
        Dictionary<string, object> command = new Dictionary<string, object>();

        command.Add("command", "pcl");
        command.Add("id", inhabitantID);
        
        string json = MiniJSON.Json.Serialize(command);

        try
        {
            CommandComm.WriteLine(json);
        }
        catch (Exception e)
        {
            Debug.Log ("PartyManagerMemberScript->Make Leader Exception: "+e);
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
    
    // Update is called once per frame
    void Update()
    {
        // GetInfo runs before SetText so the label shows this frame's data.
        GetInfo();
        SetText();
    }
}
