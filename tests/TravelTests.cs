using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TravelTests
{
    const string Intro = "The Adari were small island republic";

    static long Id(string name) => (long)Servers.Game.characters.Values.First(c => (string)c["inhabitantName"] == name)["inhabitantID"];

    /// <summary>Into Smugglers' Cove with a new character, past its race's intro.</summary>
    static string Arrive(UserAccount a = null)
    {
        string name = World.Enter(a);
        Player.WaitFor(Intro);
        Begin();
        return name;
    }

    /// <summary>A click on the intro screen's Begin button; its music fades out before the screen closes.</summary>
    static void Begin()
    {
        Player.Type("wait 1");
        Button begin = Object.FindObjectOfType<IntroScreenUIScript>().beginButton;
        Assert.True(begin.gameObject.activeInHierarchy);
        begin.OnPointerClick(null);
        Player.Type("wait 60");
    }

    [Fact]
    public void TravelByTransport()
    {
        string name = Arrive();
        Player.Type("action Player.Move 0 -1");
        Player.WaitFor("Sail out to Smugglers' Cove Coast");
        // The prompt stops the hero at the dock; its cancel closes it.
        Vector3 dock = Hero.current.transform.position;
        Player.Type("wait 20", "call UI.CancelTransport", "wait 20");
        Assert.Equal(dock, Hero.current.transform.position);
        Assert.DoesNotContain("Sail out to Smugglers' Cove Coast", Player.Sees);
        Player.Type("action Player.Move 0 1", "wait 30", "release Player.Move");
        Sail("Sail out to Smugglers' Cove Coast", "0 -1", "SmugglersCoveCoast");
        Assert.Equal(new Vector3(0.5f, 1f, 0f), Hero.current.transform.position);
        Assert.Equal(12, Hero.current.zoneId);
        Assert.Equal(12L, Servers.Game.ZoneOf(Id(name)));
        Assert.Equal(Servers.Game.NpcsIn(12).Select(n => n.id).OrderBy(i => i), Object.FindObjectsOfType<NPC>().Select(n => n.inhabitantID).OrderBy(i => i));
    }

    [Fact]
    public void RefusedTransport()
    {
        string name = Arrive();
        // The quick trip home asks for level 5.
        Player.Type("action Player.Move 0 1");
        Player.WaitFor("Take the quick trip home to Adari Home");
        Vector3 stopped = Hero.current.transform.position;
        Player.Type("release Player.Move", "call TransportUIScript.Transport");
        Assert.StartsWith("scene: SmugglersCove\n", Player.WaitFor("You are not able to use this transport"));
        Assert.Equal(GameServer.StartZone, Servers.Game.ZoneOf(Id(name)));
        // After the refusal the hero stands where the prompt stopped it.
        Player.Type("wait 20");
        Assert.Equal(stopped, Hero.current.transform.position);
        // The secure channel still answers: the way to the coast is open.
        Player.Type("action Player.Move 0 -1");
        Player.WaitFor("Sail out to Smugglers' Cove Coast");
        Player.Type("call TransportUIScript.Transport", "release Player.Move");
        Player.WaitFor("scene: SmugglersCoveCoast");
    }

    [Fact]
    public void ZoneEvents()
    {
        UserAccount a = Servers.NewAccount();
        string name = World.Enter(a);
        // A new character sees its race's intro once; Begin closes it.
        Assert.StartsWith("scene: SmugglersCove\n", Player.WaitFor(Intro));
        Begin();
        Assert.DoesNotContain(Intro, Player.Sees);
        var cove = (SmugglersCove)ZoneManager.current.zoneScript;
        // Glenda opens her port side at the gangplank.
        Assert.False(cove.glenda.portCollider.enabled);
        // The server names the cove's trigger 4: the treasure's spot shows; a trigger of the coast waits for the coast.
        Assert.True(Servers.Game.ZoneTrigger(Id(name), 4, 4));
        Assert.True(Servers.Game.ZoneTrigger(Id(name), 12, 2));
        Player.Type("wait 20");
        Assert.True(cove.ladyDuboisTreasure.activeSelf);
        Assert.Equal(new Dictionary<string, object> { ["4.4"] = 4L, ["12.2"] = 2L }, Servers.Game.characters[Id(name)]["zoneTriggers"]);
        // At the next login each zone replays its own triggers, and the intro is not shown again.
        Player.Type("call UI.LogOff", "wait 5");
        World.Enter(a);
        Player.WaitFor("Townsman");
        Player.Type("wait 20");
        Assert.True(((SmugglersCove)ZoneManager.current.zoneScript).ladyDuboisTreasure.activeSelf);
        Assert.DoesNotContain(Intro, Player.Sees);
        Player.Type("action Player.Move 0 -1");
        Player.WaitFor("Sail out to Smugglers' Cove Coast");
        Player.Type("call TransportUIScript.Transport", "release Player.Move");
        Player.WaitFor("scene: SmugglersCoveCoast");
        Player.WaitFor("Townsman");
        var coast = (SmugglersCoveCoast)ZoneManager.current.zoneScript;
        Assert.True(coast.windwardBoundEntrance.activeSelf);
        Assert.False(coast.smugglersCoveWaypointBeacon.activeSelf);
    }

    /// <summary>On to a zone by the transport that the hero walks to that way.</summary>
    static void Sail(string prompt, string way, string scene)
    {
        Player.Type("action Player.Move " + way);
        Player.WaitFor(prompt);
        Player.Type("call TransportUIScript.Transport", "release Player.Move");
        Player.WaitFor("scene: " + scene);
        Player.WaitFor("Townsman");
    }

    [Fact]
    public void WindwardBoundEvents()
    {
        UserAccount a = Servers.NewAccount();
        string name = Arrive(a);
        Sail("Sail out to Smugglers' Cove Coast", "0 -1", "SmugglersCoveCoast");
        // Where the bottle's writer waits, the way on opens.
        Player.Type("action Player.Move 1 0", "wait 95", "release Player.Move");
        CombatTests.Until(() => ((SmugglersCoveCoast)ZoneManager.current.zoneScript).windwardBoundEntrance.activeSelf, "the way on");
        Player.Type("action Player.Move -1 0", "wait 95", "release Player.Move");
        Sail("Sail on to Windward Bound", "0 1", "WindwardBound");
        var windward = (WindwardBound)ZoneManager.current.zoneScript;
        Assert.True(windward.spyGlass.questAvailableIndicator.activeSelf);
        Assert.False(windward.music.isPlaying);
        // At Glenda's spyglass the attack begins: the music fades in, the spyglass's marker goes, and the cannon fires.
        Player.Type("action Player.Move 0 1", "wait 15", "release Player.Move");
        CombatTests.Until(() => windward.music.isPlaying && windward.music.volume > 0.1f, "the attack's music");
        Assert.False(windward.spyGlass.questAvailableIndicator.activeSelf);
        WindwardBoundCannon cannon = Object.FindObjectOfType<WindwardBoundCannon>();
        CombatTests.Until(() => cannon.shootEffect.activeSelf, "the cannon's shot");
        // Aboard the pirates' ship the hero is held, and the camera looks on, while they talk it over.
        Player.Type("action Player.Move 1 0");
        Player.WaitFor("Who's that?");
        Player.Type("release Player.Move");
        Assert.True(Hero.current.inScriptedEvent);
        Player.WaitFor("Better grab him!");
        Assert.True(CameraScript.current.transform.position.x > 100f);
        CombatTests.Until(() => !Hero.current.inScriptedEvent, "the hero let go");
        // At the next login the attack is still on.
        Player.Type("call UI.LogOff", "wait 5");
        World.Enter(a);
        Player.WaitFor("Townsman");
        windward = (WindwardBound)ZoneManager.current.zoneScript;
        Assert.True(windward.music.isPlaying);
        Assert.False(windward.spyGlass.questAvailableIndicator.activeSelf);
    }

    [Fact]
    public void BoardGlendaAtTheDocks()
    {
        string name = Arrive();
        Player.Type("call UI.ToggleDeveloperMenu", "set DeveloperToolsUIScript.zoneTransportInput 9", "call DeveloperToolsUIScript.TransportToZone", "call UI.ToggleDeveloperMenu");
        Player.WaitFor("scene: CapitalCityDocks");
        Player.WaitFor("Townsman");
        // Her gangplank's trigger goes to the server, which keeps it for the character.
        Player.Type("action Player.Move 0 1", "wait 60", "release Player.Move");
        CombatTests.Until(() => ((Dictionary<string, object>)Servers.Game.characters[Id(name)]["zoneTriggers"]).ContainsKey("9.1"), "trigger 9.1 kept");
    }

    [Fact]
    public void Waypoints()
    {
        Arrive();
        // The bottle's writer waits on the coast: no waypoint from the cove.
        Player.Type("call UI.ToggleQuestPanel", "call QuestButtonUIScript.ShowQuest");
        Player.WaitFor("A bottle washed up");
        Player.Type("call QuestGoalButtonUIScript.ShowGoal", "call QuestUIScript.SetWaypoint");
        Player.WaitFor("Waypoint is located in another zone.");
        Player.Type("call UI.ToggleQuestPanel", "action Player.Move 0 -1");
        Player.WaitFor("Sail out to Smugglers' Cove Coast");
        Player.Type("call TransportUIScript.Transport", "release Player.Move");
        Player.WaitFor("scene: SmugglersCoveCoast");
        Player.WaitFor("Townsman");
        Player.Type("call UI.ToggleQuestPanel", "call QuestButtonUIScript.ShowQuest");
        Player.WaitFor("A bottle washed up");
        Player.Type("call QuestGoalButtonUIScript.ShowGoal", "call QuestUIScript.SetWaypoint", "wait 1");
        Assert.Equal(new Vector3(10f, 2f, 0f), UI.current.waypointBeacon.transform.position);
        Assert.True(Hero.current.waypointIndicator.activeSelf);
        Player.Type("call QuestUIScript.ClearWaypoints", "wait 1");
        Assert.True(UI.current.waypointBeacon == null);
        Assert.False(Hero.current.waypointIndicator.activeSelf);
    }
}
