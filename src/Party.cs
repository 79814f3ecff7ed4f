/*
 * Keeps the client's view of a party: one leader and four member slots, each stored as an ID and
 * as the Player resolved through ActivePlayers. Server snapshots enter through UpdatePartyMembers,
 * which calls SetLeader and then UpdateMember for every slot; those methods also show or hide each
 * slot's stats panel and preview. The hero never fills a slot, and when the hero leads, leader
 * stays null and its panels are hidden. Kick and Leave only send JSON commands through CommandComm
 * and change no local state. A lock object guards some of the reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

public class Party : MonoBehaviour
{
    public static Party current;

    /// <summary>
    /// Taken only by Kick, Contains, GetMembersCount and GetSortedMemberList.
    /// </summary>
    private readonly object _membersLock = new object();
    
    /// <summary>
    /// Matches the four slot fields, member0 to member3.
    /// </summary>
    public const int _maxSize = 4;
    
    /// <summary>
    /// Null when the slot is empty, when it would hold the hero, or when ActivePlayers could not
    /// resolve the ID.
    /// </summary>
    public Player leader;
    public Player member0;
    public Player member1;
    public Player member2;
    public Player member3;
    
    public GameObject leaderPanel;
    public GameObject memberPanel0;
    public GameObject memberPanel1;
    public GameObject memberPanel2; 
    public GameObject memberPanel3;
    
    
    public GameObject leaderPreviewPrefab;
    public GameObject preview0Prefab;
    public GameObject preview1Prefab;
    public GameObject preview2Prefab;
    public GameObject preview3Prefab;
    
    
    /// <summary>
    /// An empty slot has ID 0. An ID can stay set while its Player field is null, which lets
    /// UpdateExistingMember retry the lookup later.
    /// </summary>
    public long leaderID;
    public long member0ID;
    public long member1ID;
    public long member2ID;
    public long member3ID;

    /// <summary>
    /// Records the leader's ID, then shows or hides the leader panel and preview depending on
    /// whether the leader is the hero or another player.
    /// </summary>
    public void SetLeader(long id)
    {
        Debug.Log("Party.SetLeader: Setting leader to player ID: " + id);
        leaderID = id;
        
        if (Hero.current.inhabitantID == id)
        {
            leader = null;
            leaderPanel.SetActive(false);
            leaderPreviewPrefab.SetActive(false);
        }
        else
        {
            leader = ActivePlayers.current.GetPlayerFromID(id)?.GetComponent<Player>();
            leaderPanel.SetActive(true);
            leaderPreviewPrefab.SetActive(true);
            leaderPanel.GetComponent<PartyMemberStatsUIScript>().SetPlayer(leader);
            leaderPreviewPrefab.GetComponent<PartyMemberPreviewUIScript>().SetPlayer(leader);
        }

        // References are compared here, not IDs, and the else-if chain resets at most one slot.
        // For example, if player 7 becomes leader while sitting in member1, member1 is reset to ID
        // 0. A null leader matches the first null slot.
        if (member0 == leader)
            UpdateMember(0, 0);
        else if (member1 == leader)
            UpdateMember(1, 0);
        else if (member2 == leader)
            UpdateMember(2, 0);
        else if (member3 == leader)
            UpdateMember(3, 0);
    }


    private void Awake()
    {
        current = this;
    }

    // Update is called once per frame
    void Update()
    {
    }


    /// <summary>
    /// Only a leader may kick, and the request goes to the server; the slot changes only when a
    /// later party update arrives.
    /// </summary>
    public void Kick(int i)
    {
        if (leaderID == Hero.current.inhabitantID)
        {
           lock (_membersLock)
           {
                UI.current.Alert("Removing " + Member(i).inhabitantName + " from Party");
                SendRemove( Member(i).inhabitantID );
           }
        }
        else
        {
           UI.current.Alert("Only the party leader may remove party members");
        }
    }

  /// <summary>
  /// Each update acts as a full snapshot of the members: a missing "pmN" key resets slot N to 0.
  /// The leader is applied first, so any slot SetLeader clears is then overwritten by the member
  /// entries. Values must be boxed long, or the casts throw.
  /// </summary>
  public void UpdatePartyMembers(Dictionary<string, object> partyUpdates)
    {
        
        Debug.Log("Hero.UpdatePartyMembers: Updating party members");
        if (partyUpdates.ContainsKey("pl"))
        {
            long inhabitantID = (long) partyUpdates["pl"];
            SetLeader(inhabitantID);
            Debug.Log("Party Leader ID: " + inhabitantID);
        }
        

        if (partyUpdates.ContainsKey("pm0"))
        {
            Debug.Log("Party Member 0 ID: " + (long) partyUpdates["pm0"]);
            UpdateMember(0, (long) partyUpdates["pm0"]);

        }
        else
        {
            UpdateMember(0, 0);
        }
        if (partyUpdates.ContainsKey("pm1"))
        {
            Debug.Log("Party Member 1 ID: " + (long) partyUpdates["pm1"]);
            UpdateMember(1, (long) partyUpdates["pm1"]);
        }
        else
        {
            UpdateMember(1, 0);
        }
        if (partyUpdates.ContainsKey("pm2"))
        {
            Debug.Log("Party Member 2 ID: " + (long) partyUpdates["pm2"]);
            UpdateMember(2, (long) partyUpdates["pm2"]);
        }
        else
        {
            UpdateMember(2, 0);
        }
        if (partyUpdates.ContainsKey("pm3"))
        {
            Debug.Log("Party Member 3 ID: " + (long) partyUpdates["pm3"]);
            UpdateMember(3, (long) partyUpdates["pm3"]);
        }
        else
        {
            UpdateMember(3, 0);
        }
    }


    /// <summary>
    /// A slot holding the hero is emptied and hidden; a player not found among
    /// ActivePlayers keeps the ID but hides the panels until UpdateExistingMember retries.
    /// </summary>
    public void UpdateMember(int memberID, long inhabitantID)
    {
        // A slot that would hold the hero is cleared to 0 instead of storing the hero's ID.
        if (inhabitantID == Hero.current.inhabitantID)
        {
            switch (memberID)
            {
                case 0:
                    member0ID = 0;
                    member0 = null;
                    memberPanel0.SetActive(false);
                    preview0Prefab.SetActive(false);
                    break;
                case 1:
                    member1ID = 0;
                    member1 = null;
                    memberPanel1.SetActive(false);
                    preview1Prefab.SetActive(false);
                    break;
                case 2:
                    member2ID = 0;
                    member2 = null;
                    memberPanel2.SetActive(false);
                    preview2Prefab.SetActive(false);
                    break;
                case 3:
                    member3ID = 0;
                    member3 = null;
                    memberPanel3.SetActive(false);
                    preview3Prefab.SetActive(false);
                    break;
            }
        }
        else
        {
            // The ID is stored even when the lookup fails, so the slot can be resolved later. A
            // memberID outside 0 to 3 matches no case and changes nothing.
            switch (memberID)
            {
                case 0:
                    member0ID = inhabitantID;
                    member0 = ActivePlayers.current.GetPlayerFromID(inhabitantID)?.GetComponent<Player>();
                    if (member0 != null)
                    {
                        memberPanel0.SetActive(true);
                        preview0Prefab.SetActive(true);
                        memberPanel0.GetComponent<PartyMemberStatsUIScript>().SetPlayer(member0);
                        preview0Prefab.GetComponent<PartyMemberPreviewUIScript>().SetPlayer(member0);
                    }
                    else
                    {
                        memberPanel0.SetActive(false);
                        preview0Prefab.SetActive(false);
                    }

                    break;
                case 1:
                    member1ID = inhabitantID;
                    member1 = ActivePlayers.current.GetPlayerFromID(inhabitantID)?.GetComponent<Player>();
                    if (member1 != null)
                    {
                        memberPanel1.SetActive(true);
                        preview1Prefab.SetActive(true);
                        memberPanel1.GetComponent<PartyMemberStatsUIScript>().SetPlayer(member1);
                        preview1Prefab.GetComponent<PartyMemberPreviewUIScript>().SetPlayer(member1);
                    }
                    else
                    {
                        memberPanel1.SetActive(false);
                        preview1Prefab.SetActive(false);
                    }

                    break;
                case 2:
                    member2ID = inhabitantID;
                    member2 = ActivePlayers.current.GetPlayerFromID(inhabitantID)?.GetComponent<Player>();
                    if (member2 != null)
                    {
                        memberPanel2.SetActive(true);
                        preview2Prefab.SetActive(true);
                        memberPanel2.GetComponent<PartyMemberStatsUIScript>().SetPlayer(member2);
                        preview2Prefab.GetComponent<PartyMemberPreviewUIScript>().SetPlayer(member2);
                    }
                    else
                    {
                        memberPanel2.SetActive(false);
                        preview2Prefab.SetActive(false);
                    }

                    break;
                case 3:
                    member3ID = inhabitantID;
                    member3 = ActivePlayers.current.GetPlayerFromID(inhabitantID)?.GetComponent<Player>();
                    if (member3 != null)
                    {
                        memberPanel3.SetActive(true);
                        preview3Prefab.SetActive(true);
                        memberPanel3.GetComponent<PartyMemberStatsUIScript>().SetPlayer(member3);
                        preview3Prefab.GetComponent<PartyMemberPreviewUIScript>().SetPlayer(member3);
                    }
                    else
                    {
                        memberPanel3.SetActive(false);
                        preview3Prefab.SetActive(false);
                    }

                    break;
            }
        }
    }


    /// <summary>
    /// Re-runs the lookup for the leader and for every slot holding this ID. The checks are
    /// independent ifs, so each matching slot is refreshed.
    /// </summary>
    public void UpdateExistingMember(long inhabitantID)
    {
        if (leaderID == inhabitantID)
        {
            SetLeader(inhabitantID);
        }
        if (member0ID == inhabitantID)
        {
            UpdateMember(0, inhabitantID);
        }
        if (member1ID == inhabitantID)
        {
            UpdateMember(1, inhabitantID);
        }
        if (member2ID == inhabitantID)
        {
            UpdateMember(2, inhabitantID);
        }
        if (member3ID == inhabitantID)
        {
            UpdateMember(3, inhabitantID);
        }
        
        Debug.Log("Can't update party member inhabitant ID: " + inhabitantID + ", must not be a party member");
    }


    /// <summary>
    /// Sends {"command":"prm","removeId":id}. A write failure is logged and swallowed, and the
    /// local slots are left as they are.
    /// </summary>
    public void SendRemove(long id)
    {
        var commandC2S = new Dictionary<string, object>();
        commandC2S.Add("command", "prm");
        commandC2S.Add("removeId", id);
        var r = Json.Serialize(commandC2S);
        try
        {
            CommandComm.WriteLine(r);
        }
        catch (Exception ex)
        {
            Debug.Log("Party.SendRemove Exception: " + ex);
        }
    }

    /// <summary>
    /// Checks the leader ID too, so it is true for the hero's own ID while the hero leads.
    /// </summary>
    public bool Contains(long id)
    {
        lock (_membersLock)
        {
            if (id == leaderID)
                return true;
            
            if (member0ID == id)
                return true;
            
            if (member1ID == id)
                return true;
            
            if (member2ID == id)
                return true;
            
            if (member3ID == id)
                return true;

            return false;
        }
    }


    /// <summary>
    /// Only the four member slots are searched, not the leader; 99 means no slot holds the ID.
    /// </summary>
    public int GetPartyMemberID(long id)
    {
        if (member0ID == id)
            return 0;

        if (member1ID == id)
            return 1;
        
        if (member2ID == id)
            return 2;
        
        if (member3ID == id)
            return 3;
        
        return 99;
    }
    
    
    /// <summary>
    /// Sends the "lp" command only when GetMembersCount sees anyone else in the party.
    /// </summary>
    public void Leave()
    {
        if (GetMembersCount() > 0)
        {
            var commandC2S = new Dictionary<string, object>();
            commandC2S.Add("command", "lp");
            var r = Json.Serialize(commandC2S);
            try
            {
                CommandComm.WriteLine(r);
            }
            catch (Exception ex)
            {
                Debug.Log("Party.Leave Exception: " + ex);
            }    
        }
        else
        {
            UI.current.Alert("You are not currently in a party.");
        }
    }


    public long GetLeaderID()
    {
        return leaderID;
    }


    public Player Member(int memberID)
    {
        switch (memberID)
        {
            case 0:
                return member0;
            case 1:
                return member1;
            case 2:
                return member2;
            case 3:
                return member3;
            default:
                return null;
        }
    }


    /// <summary>
    /// Counts resolved member slots plus one for a leader who is not the hero. For example, with
    /// another player leading and one member resolved, the count is 2; a slot with an unresolved ID
    /// is not counted.
    /// </summary>
    public int GetMembersCount()
    {
        lock (_membersLock)
        {
            int count = 0;

            if (member0 != null)
                count++;
            if (member1 != null)
                count++;
            if (member2 != null)
                count++;
            if (member3 != null)
                count++;
            if (leaderID != Hero.current.inhabitantID)
                count++;

            return count;
        }
    }


    /// <summary>
    /// Despite the name, no sorting happens: the order is leader, then slots 0 to 3. An empty or
    /// hero-led entry is added as null, because a null reference's ID falls back to 0, which
    /// differs from the hero's ID.
    /// </summary>
    public List<Player> GetSortedMemberList()
    {
        lock (_membersLock)
        {
            List<Player> currentPartyMemberList = new List<Player>();
            if ((current.leader?.inhabitantID ?? 0) != Hero.current.inhabitantID)
            {
                currentPartyMemberList.Add(current.leader);
            }

            if ((current.member0?.inhabitantID ?? 0) != Hero.current.inhabitantID)
            {
                currentPartyMemberList.Add(current.member0);
            }

            if ((current.member1?.inhabitantID ?? 0) != Hero.current.inhabitantID)
            {
                currentPartyMemberList.Add(current.member1);
            }

            if ((current.member2?.inhabitantID ?? 0) != Hero.current.inhabitantID)
            {
                currentPartyMemberList.Add(current.member2);
            }

            if ((current.member3?.inhabitantID ?? 0) != Hero.current.inhabitantID)
            {
                currentPartyMemberList.Add(current.member3);
            }

            return currentPartyMemberList;
        }
    }

}
