/*
 * Checks entering the world and what the server and other clients make of it there. It covers the
 * hero's panel on arrival, server-driven NPC movement, the return through the character list, the
 * hero's position kept across a log-off, and a second client's player appearing, moving and
 * leaving. Each wait is a frame loop with a fixed cap, followed by an assert that fails if the cap
 * was reached.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests
{
    [Fact]
    public void EnterTheWorld()
    {
        string name = World.Enter();
        Player.WaitFor("Rogue Pirate");
        string screen = Player.WaitFor("Townsman");
        Assert.StartsWith("scene: SmugglersCove\n", screen);
        Assert.Contains("HeroStatsPanel/heroName: " + name, screen);
        Assert.Contains("HeroStatsPanel/heroLevel: Level: 1", screen);
        Assert.Contains("HeroStatsPanel/hpAmount: 100 / 100", screen);

        // The rogue pirate paces, as the server's "n" updates say.
        Inhabitant pirate = Object.FindObjectsOfType<Inhabitant>().First(n => n.inhabitantName == "Rogue Pirate");
        float x = pirate.transform.position.x;
        // Up to 300 frames for the pirate's x to change from where it started.
        for (int i = 0; i < 300 && pirate.transform.position.x == x; i++) Player.Type("wait 1");
        Assert.NotEqual(x, pirate.transform.position.x);
    }

    [Fact]
    public void GoBackToTheCharacterListAndInAgain()
    {
        string name = World.Enter();
        Player.Type("call UI.CharacerSelect");
        Player.WaitFor("slot1/description: " + name);
        Player.Type("call slot1/CharacterSlotScript.SelectCreate");
        Assert.StartsWith("scene: SmugglersCove\n", Player.WaitFor("heroName: " + name));
        Player.WaitFor("Rogue Pirate");
    }

    [Fact]
    public void MoveAndComeBackWhereTheHeroStopped()
    {
        UserAccount a = Servers.NewAccount();
        World.Enter(a);
        Player.Type("action Player.Move 1 0", "wait 25", "release Player.Move", "wait 5");
        float x = Hero.current.transform.position.x;
        Assert.True(x > 1f, "moved to " + x);
        var record = Servers.Game.characters[a.lastCharacterID];
        // Waits up to 100 frames for the server's stored x, a double, to equal the hero's float;
        // the assert then allows 3 decimal places.
        for (int i = 0; i < 100 && (double)record["x"] != x; i++) Player.Type("wait 1");
        Assert.Equal(x, (double)record["x"], 3);

        Player.Type("call UI.LogOff");
        Player.WaitFor("scene: Login\n");
        World.Enter(a);
        // World.Enter reuses the account's last character, which must stand where it stopped.
        Assert.Equal(x, Hero.current.transform.position.x, 3);
    }

    /// <summary>
    /// FirstOrDefault gives null once that player's Inhabitant is gone, which the leave check
    /// relies on.
    /// </summary>
    static Inhabitant OtherPlayer(string name) => Object.FindObjectsOfType<Inhabitant>().FirstOrDefault(p => p.isPlayer && p.inhabitantName == name);

    [Fact]
    public void SeeAnotherPlayerMoveAndLeave()
    {
        World.Enter();
        var other = new OtherClient(Servers.NewAccount());
        Player.WaitFor(other.name);
        other.Move(3.0, 1.0);
        for (int i = 0; i < 300 && OtherPlayer(other.name).transform.position.x < 2.9f; i++) Player.Type("wait 1");
        // Precision 1 accepts the 2.9 at which the loop may stop.
        Assert.Equal(3f, OtherPlayer(other.name).transform.position.x, 1);

        other.Dispose();
        for (int i = 0; i < 300 && OtherPlayer(other.name) != null; i++) Player.Type("wait 1");
        Assert.Null(OtherPlayer(other.name));
    }
}
