using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class InstancesTests
{
    /// <summary>The hero's zone as the server keeps it: a copy's own id inside an instance.</summary>
    static long ServerZone => (long)Servers.Game.characters[Hero.current.inhabitantID]["zoneId"];

    /// <summary>Into Smugglers' Cove with a new character, past its race's intro (its Begin button shows once the story has scrolled by).</summary>
    static void Arrive()
    {
        World.Enter();
        Player.WaitFor("The Adari were small island republic");
        Player.Type("wait 1");
        Object.FindObjectOfType<IntroScreenUIScript>().beginButton.OnPointerClick(null);
        Player.Type("wait 60");
    }

    [Fact]
    public void StartAnInstanceAndLeave()
    {
        Arrive();
        Player.Type("action Player.Move -1 0");
        Player.WaitFor("Instance Manger: Sand Dungeon");
        Player.Type("release Player.Move");
        Player.WaitFor("session3/description: Session 3)");
        Assert.DoesNotContain("Difficulty:", Player.Sees);
        // Cancel closes the manager; a step out and back opens it again.
        Player.Type("action UI.Cancel", "release UI.Cancel", "wait 1");
        Assert.DoesNotContain("Instance Manger", Player.Sees);
        Player.Type("action Player.Move 1 0", "wait 20", "action Player.Move -1 0");
        Player.WaitFor("Instance Manger: Sand Dungeon");
        Player.Type("release Player.Move");

        // A new co-op session in the second slot takes the hero into a copy of the Sand Dungeon, with its goal and its enemy.
        Player.Type("call session2/InstanceManagerSessionUIScript.StartNew", "call InstanceDifficultyUIScript.Coop");
        Player.WaitFor("scene: SandDungeon");
        Player.WaitFor("Rogue Pirate");
        Assert.True(Hero.current.zoneId > 10000);
        Assert.Equal(Hero.current.zoneId, ServerZone);
        Player.Type("call UI.ToggleCurrentInstancePanel");
        string panel = Player.WaitFor("goalsLabel: Instance Goals");
        Assert.Contains("title: Sand Dungeon", panel);
        Assert.Contains("title: Clear the Sand Dungeon", panel);
        Assert.Contains("status: Status: In Progress", panel);

        // Leaving comes out at the entrance, whose manager lists the session; continuing it goes back into the same copy.
        int copy = Hero.current.zoneId;
        Player.Type("call CurrentZoneScript.Exit");
        Player.WaitFor("scene: SmugglersCove\n");
        Player.WaitFor("Townsman");
        Assert.Equal(4, Hero.current.zoneId);
        Assert.Equal(4L, ServerZone);
        // (Where the manager did not open at once, a step out and back opens it.)
        Player.Type("call UI.CancelInstanceManager", "action Player.Move 1 0", "wait 20", "action Player.Move -1 0");
        Player.WaitFor("Instance Manger: Sand Dungeon");
        Player.Type("release Player.Move");
        Player.WaitFor("session2/description: Session 2) Difficulty: Co-op Expires:");
        Player.Type("call session2/InstanceManagerSessionUIScript.Continue");
        Player.WaitFor("scene: SandDungeon");
        Player.WaitFor("Rogue Pirate");
        Assert.Equal(copy, Hero.current.zoneId);
    }

    [Fact]
    public void JoinTheLeadersInstance()
    {
        Arrive();
        var leader = new OtherClient(Servers.NewAccount());
        Player.WaitFor(leader.name);
        leader.Write(new Dictionary<string, object> { ["command"] = "pti", ["id"] = Hero.current.inhabitantID });
        Player.WaitFor("has invited you to join a party.");
        Player.Type("call PartyInvitationPromptScript.Accept");
        Player.WaitFor("targetName: " + leader.name);

        // At the entrance a member waits for its leader; once the leader is inside, Enter joins it.
        Player.Type("action Player.Move -1 0");
        Player.WaitFor("Waiting for Party Leader " + leader.name + " to enter Sand Dungeon.");
        Player.Type("release Player.Move");
        Assert.False(InstancePartyMemberEnterScript.current.enterButton.interactable);
        leader.Write(new Dictionary<string, object> { ["command"] = "ei", ["transportId"] = 5, ["type"] = 0, ["endZone"] = 0, ["session"] = 1, ["difficulty"] = 3 });
        Player.WaitFor("Press the 'Enter' button to join your party in Sand Dungeon.");
        Assert.True(InstancePartyMemberEnterScript.current.enterButton.interactable);
        long copy = (long)Servers.Game.characters[leader.id]["zoneId"];

        // The leader comes out again before the member enters: the next prompt waits for it anew.
        Player.Type("call InstancePartyMemberEnterScript.Cancel");
        leader.Write(new Dictionary<string, object> { ["command"] = "xi" });
        leader.Write(new Dictionary<string, object> { ["command"] = "su" });
        Player.WaitFor("nameText: " + leader.name);
        Player.Type("action Player.Move 1 0", "wait 20", "action Player.Move -1 0");
        Player.WaitFor("Waiting for Party Leader " + leader.name);
        Player.Type("release Player.Move");
        Assert.False(InstancePartyMemberEnterScript.current.enterButton.interactable);

        leader.Write(new Dictionary<string, object> { ["command"] = "ei", ["transportId"] = 5, ["type"] = 1, ["continueZone"] = copy });
        Player.WaitFor("Press the 'Enter' button");
        Player.Type("call InstancePartyMemberEnterScript.Enter");
        Player.WaitFor("scene: SandDungeon");
        Player.WaitFor("Rogue Pirate");
        Assert.Equal(copy, Hero.current.zoneId);

        // The leader takes the whole party out.
        leader.Write(new Dictionary<string, object> { ["command"] = "su" });
        leader.Write(new Dictionary<string, object> { ["command"] = "xip" });
        Player.WaitFor("scene: SmugglersCove\n");
        Player.WaitFor("Townsman");
        Assert.Equal(4L, ServerZone);
        Assert.Equal(4L, (long)Servers.Game.characters[leader.id]["zoneId"]);
    }
}
