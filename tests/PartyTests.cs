/*
 * Tests player search and parties between the hero and one OtherClient. Two enters the world,
 * signs the other player in, waits until its name shows, and opens the players panel. The tests
 * then mix hero commands typed through Player with raw protocol commands written by the other
 * client. Leader changes arrive asynchronously, so the tests poll Party.current one frame at a
 * time, up to 300 frames.
 */
using System.Collections.Generic;
using Xunit;

public class PartyTests
{
    /// <summary>
    /// Set by Two and shared by the test that called it. Player.Start closes it before the next
    /// test.
    /// </summary>
    static OtherClient other;

    /// <summary>The hero in the world, another player beside it, and the player search open.</summary>
    static OtherClient Two()
    {
        World.Enter();
        other = new OtherClient(Servers.NewAccount());
        // The other character's name appearing on screen shows the hero's world has received it.
        Player.WaitFor(other.name);
        Player.Type("call UI.TogglePlayersPanel");
        return other;
    }

    [Fact]
    public void SearchForPlayers()
    {
        Two();
        // Only the first eight characters of the name are searched, so a partial name must still
        // find the player.
        Player.Type("set PlayerSearchScript.searchField " + other.name.Substring(0, 8), "call PlayerSearchScript.Search");
        Player.WaitFor("playerText: " + other.name + " Level: 1");
        // Twenty frames leave time for a reply, and no result rows should appear.
        Player.Type("set PlayerSearchScript.searchField nobody-by-that-name", "call PlayerSearchScript.Search", "wait 20");
        Assert.DoesNotContain("playerText: ", Player.Sees);
    }

    [Fact]
    public void InviteAndLeadTheParty()
    {
        Two();
        Player.Type("set PlayerSearchScript.searchField " + other.name, "call PlayerSearchScript.Search");
        Player.WaitFor("playerText: " + other.name);
        Player.Type("call PlayerSearchResultScript.PartyInvite");
        // The invite the other client receives maps the inviter's name to the inviter's id.
        var invite = (Dictionary<string, object>)other.Heard("pi");
        Assert.Equal(Hero.current.inhabitantID, (long)invite[Hero.current.inhabitantName]);
        // The other client answers with "pta", naming the hero's id as the party to join.
        other.Write(new Dictionary<string, object> { ["command"] = "pta", ["inviter"] = Hero.current.inhabitantName, ["partyId"] = Hero.current.inhabitantID, ["accepted"] = true });
        Player.WaitFor("targetName: " + other.name);
        Assert.Contains("hpAmount: 100 / 100", Player.Sees);

        // The leader hands the lead over, then leaves the party: the frames empty.
        Player.Type("call UI.TogglePartyManager", "wait 2", "call partyMember1/PartyManagerMemberScript.MakeLeader");
        // Each "wait 1" runs one frame, so this polls for up to 300 frames for the new leader to
        // arrive.
        for (int i = 0; i < 300 && Party.current.GetLeaderID() != other.id; i++) Player.Type("wait 1");
        Assert.Equal(other.id, Party.current.GetLeaderID());
        Player.Type("call PartyManagerScript.Leave");
        // After leaving, the hero's own party is led by the hero again.
        for (int i = 0; i < 300 && Party.current.GetLeaderID() != Hero.current.inhabitantID; i++) Player.Type("wait 1");
        Assert.DoesNotContain("targetName: " + other.name, Player.Sees);
    }

    [Fact]
    public void AnswerAnInvitation()
    {
        Two();
        // "pti" sent with the hero's id invites the hero to the other player's party.
        other.Write(new Dictionary<string, object> { ["command"] = "pti", ["id"] = Hero.current.inhabitantID });
        Player.WaitFor("has invited you to join a party.");
        Player.Type("call PartyInvitationPromptScript.Decline", "wait 2");
        Assert.DoesNotContain("has invited you", Player.Sees);
        // Declining leaves the hero leading its own party.
        Assert.Equal(Hero.current.inhabitantID, Party.current.GetLeaderID());

        other.Write(new Dictionary<string, object> { ["command"] = "pti", ["id"] = Hero.current.inhabitantID });
        Player.WaitFor(other.name + " has invited you to join a party.");
        Player.Type("call PartyInvitationPromptScript.Accept");
        Player.WaitFor("targetName: " + other.name);
        // Accepting makes the inviter the leader.
        Assert.Equal(other.id, Party.current.GetLeaderID());

        // Only the leader removes members: once the leader has made the hero leader, the hero removes it.
        Player.Type("call UI.TogglePartyManager", "wait 2", "call partyLeaderPanel/PartyManagerMemberScript.Kick");
        // The hero is not the leader yet, so the kick is refused with this message.
        Player.WaitFor("Only the party leader may remove party members");
        // "pcl" from the current leader, naming the hero's id, passes the lead to the hero.
        other.Write(new Dictionary<string, object> { ["command"] = "pcl", ["id"] = Hero.current.inhabitantID });
        for (int i = 0; i < 300 && Party.current.GetLeaderID() != Hero.current.inhabitantID; i++) Player.Type("wait 1");
        Player.Type("wait 5", "call partyMember1/PartyManagerMemberScript.Kick");
        // The hero's first member slot empties once the kick takes effect.
        for (int i = 0; i < 300 && Party.current.member0 != null; i++) Player.Type("wait 1");
        Assert.DoesNotContain("targetName: " + other.name, Player.Sees);
        // The server's record for the other character also shows no party member.
        Assert.Equal(0L, (long)Servers.Game.characters[other.id]["partyMember0"]);
    }
}
