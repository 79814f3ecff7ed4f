using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Xunit;

public class CombatTests
{
    /// <summary>A character of a new account that has been in the world before (no intro), with its record as the server has stored it; the test sets what the hero needs before entering.</summary>
    static Dictionary<string, object> Character(UserAccount a)
    {
        string name = World.NewCharacter(a);
        var record = Servers.Game.characters.Values.First(c => (string)c["inhabitantName"] == name);
        a.lastCharacterID = (long)record["inhabitantID"];
        record["newChar"] = false;
        return record;
    }

    /// <summary>Into the zone, once the server streams it to the client (after "su"): the pirate is seen pacing.</summary>
    static void Enter(UserAccount a)
    {
        World.Enter(a);
        Player.WaitFor("Rogue Pirate");
        Transform pirate = Object.FindObjectsOfType<NPC>().First(n => n.inhabitantName == "Rogue Pirate").transform;
        float x = pirate.position.x;
        Until(() => pirate.position.x != x, "pacing");
    }

    static string Target => Player.Sees.Split('\n').FirstOrDefault(l => l.StartsWith("Canvas/targetPanel/targetName: "));

    /// <summary>Controller scrolls are taken at most every 0.2 s of real time.</summary>
    static void Scroll(string line) { Thread.Sleep(250); Player.Type(line, "wait 2"); }

    [Fact]
    public void SelectTargets()
    {
        UserAccount a = Servers.NewAccount();
        Character(a);
        Enter(a);
        using var other = new OtherClient(Servers.NewAccount());
        other.Move(1.0, 0.0);
        Player.WaitFor(other.name);
        for (int i = 0; i < 300 && Object.FindObjectsOfType<Inhabitant>().First(p => p.inhabitantName == other.name).transform.position.x < 0.9f; i++) Player.Type("wait 1");

        Player.Type("call SelectScript.SelectNearestEnemy", "wait 2");
        Assert.StartsWith("Canvas/targetPanel/targetName: Rogue Pirate", Target);
        // From an enemy, the friendly scroll starts at the nearest friendly: the other player, then the townsman beyond.
        Scroll("call SelectScript.ScrollThroughNPCs -1");
        Assert.StartsWith("Canvas/targetPanel/targetName: " + other.name, Target);
        // The hero turns to a target straight east of it.
        Assert.Equal(Compass._east, Hero.current.facing);
        Scroll("call SelectScript.ScrollThroughNPCs -1");
        Assert.StartsWith("Canvas/targetPanel/targetName: Townsman", Target);
        Scroll("call SelectScript.ScrollThroughNPCs 1");
        Assert.StartsWith("Canvas/targetPanel/targetName: " + other.name, Target);
        // From a friendly, the enemy scroll starts over at the enemies.
        Scroll("call SelectScript.ScrollThroughEnemies 1");
        Assert.StartsWith("Canvas/targetPanel/targetName: Rogue Pirate", Target);

        Player.Type("call SelectScript.ClearTargetSelection", "wait 2");
        Assert.Null(Target);
        Assert.Null(Hero.current.selectedGameObject);

        // With nothing selected, the far scroll picks the furthest friendly.
        Scroll("call SelectScript.ScrollThroughNPCs 1");
        Inhabitant furthest = ActiveNPCs.current.GetNPCsListCopy().Concat(ActivePlayers.current.GetPlayerListCopy()).Select(o => o.GetComponent<Inhabitant>())
            .Where(i => !i.isEnemy && Distance.GetPrecise(Hero.current, i) <= 25).OrderBy(i => Distance.GetPrecise(Hero.current, i)).Last();
        Assert.StartsWith("Canvas/targetPanel/targetName: " + furthest.inhabitantName, Target);
    }

    static GameServer.Npc Pirate => Servers.Game.NpcsIn(GameServer.StartZone).First(n => n.name == "Rogue Pirate");

    /// <summary>The pirate as the world holds it again for the next test: whole, alive, at peace.</summary>
    static void Heal(GameServer.Npc pirate) { lock (pirate) { pirate.hp = pirate.maxHp; pirate.alive = true; pirate.foe = null; pirate.dodgeChance = 0; } }

    /// <summary>Runs frames at about real pace until that holds (cooldowns count real time).</summary>
    internal static void Until(Func<bool> condition, string what)
    {
        Player.Until(condition, 3000);
        Assert.True(condition(), what + "\n" + Player.Sees);
    }

    static string Alert => Player.Sees.Split('\n').FirstOrDefault(l => l.StartsWith("Canvas/alertText: "));

    [Fact]
    public void CastFromTheSpellBarUntilTheEnemyDies()
    {
        UserAccount a = Servers.NewAccount();
        var record = Character(a);
        record["sb1SpellId"] = 26L;
        record["spFire"] = 1L;
        GameServer.Npc pirate = Pirate;
        try
        {
            Enter(a);
            Player.Type("call SelectScript.SelectNearestEnemy", "action Player.CastSpell1", "release Player.CastSpell1", "wait 1");
            // The fireball flies at the pirate, and the server takes its hit points.
            FireballEffect fireball = Object.FindObjectsOfType<FireballEffect>().Single();
            Assert.Equal(5f, fireball.animator.speed);
            Player.WaitFor("FlyAwayMessage(Clone)/text: Fireball: 25");
            Player.WaitFor("Canvas/targetPanel/hpAmount: 75 / 100");
            Assert.Equal(75.0, pirate.hp);
            // The button shows its cooldown filling up again.
            Image icon = UI.current.mouseSpellBarButton1.GetComponent<SpellButtonUIScript>().spellImage;
            Assert.True(icon.fillAmount < 1f, "fill " + icon.fillAmount);

            Inhabitant shown = Object.FindObjectsOfType<NPC>().First(n => n.inhabitantName == "Rogue Pirate");
            while (pirate.alive)
            {
                Until(() => Hero.current.GetSpellCooldown(26) <= 0 && Hero.current.globalCooldown <= 0, "ready");
                double hp = pirate.hp;
                // The spell bar's own button casts as well.
                Player.Type("call button1/SpellButtonUIScript.Cast");
                Until(() => pirate.hp < hp, "hit");
            }
            // "dn": shown dead, no longer the target, and gone a few seconds later; the server tells the victory.
            Until(() => !shown.alive, "dead");
            Assert.Equal(0.0, shown.hp);
            Assert.Null(Target);
            Player.WaitFor("slideInAlertPrefab(Clone)/text: You defeated Rogue Pirate");
            Until(() => shown == null, "removed");
            Assert.DoesNotContain("Rogue Pirate", Player.Sees);
        }
        finally { Heal(pirate); }
    }

    [Fact]
    public void SteamBlastSendsThreeProjectiles()
    {
        UserAccount a = Servers.NewAccount();
        var record = Character(a);
        record["sb1SpellId"] = 235L;
        record["spFire"] = 5L;
        record["spWater"] = 5L;
        GameServer.Npc pirate = Pirate;
        try
        {
            Enter(a);
            Player.Type("call SelectScript.SelectNearestEnemy", "action Player.CastSpell1", "release Player.CastSpell1");
            var seen = new HashSet<SteamBlastEffect>();
            Player.Until(() => { seen.UnionWith(Object.FindObjectsOfType<SteamBlastEffect>()); return false; }, 40);
            Assert.Equal(3, seen.Count);
        }
        finally { Heal(pirate); }
    }

    [Fact]
    public void CastRefused()
    {
        UserAccount a = Servers.NewAccount();
        var record = Character(a);
        record["x"] = -12.0;
        record["y"] = 3.0;
        record["sb1SpellId"] = 26L;
        record["sb2SpellId"] = 48L;
        record["sb3SpellId"] = 238L;
        record["sb4SpellId"] = 62L;
        record["spFire"] = 1L;
        GameServer.Npc pirate = Pirate;
        try
        {
            Enter(a);
            Assert.Contains("button3/spellText: Feel The Burn!", Player.Sees);
            Player.Type("action Player.CastSpell1", "release Player.CastSpell1");
            Assert.Equal("Canvas/alertText: You must select a target", Alert);
            Player.Type("call SelectScript.SelectNearestEnemy", "action Player.CastSpell1", "release Player.CastSpell1");
            Assert.Equal("Canvas/alertText: You are out of range for this spell", Alert);
            Player.Type("action Player.CastSpell2", "release Player.CastSpell2");
            Assert.Equal("Canvas/alertText: You need at least 10 points in Charisma to cast Watch How I Soar!", Alert);
            Player.Type("action Player.CastSpell3", "release Player.CastSpell3");
            Assert.Equal("Canvas/alertText: You need at least 5 points in Fire and Charisma to cast Feel The Burn!", Alert);
            Player.Type("action Player.CastSpell4", "release Player.CastSpell4");
            Assert.Equal("Canvas/alertText: You need at least 20 point in Alchemy to cast Mutate Bite", Alert);
            Player.Type("action Player.CastSpell5", "release Player.CastSpell5");
            Assert.Equal("Canvas/alertText: No spell mapped to button 5", Alert);
            Assert.Equal(pirate.maxHp, pirate.hp);

            // Closer, the fireball goes; a second one waits for the cooldown.
            Player.Type("action Player.Move 1 0", "wait 80", "release Player.Move", "action Player.CastSpell1", "release Player.CastSpell1");
            Until(() => pirate.hp < pirate.maxHp, "hit");
            Until(() => Hero.current.globalCooldown <= 0, "global cooldown over");
            Player.Type("action Player.CastSpell1", "release Player.CastSpell1");
            Assert.StartsWith("Canvas/alertText: Spell not ready, remaining: ", Alert);
            Assert.Equal(pirate.maxHp - GameServer.SpellDamage, pirate.hp);
        }
        finally { Heal(pirate); }
    }

    [Fact]
    public void DieAndRespawnAtHome()
    {
        UserAccount a = Servers.NewAccount();
        var record = Character(a);
        record["x"] = 5.0;
        record["y"] = 2.0;
        record["hp"] = 10.0;
        record["sb1SpellId"] = 26L;
        record["spFire"] = 1L;
        GameServer.Npc pirate = Pirate;
        try
        {
            Enter(a);
            // Struck, the pirate claws back at the hero beside it, and the last hit points go.
            Player.Type("call SelectScript.SelectNearestEnemy", "action Player.CastSpell1", "release Player.CastSpell1");
            Player.WaitFor("Canvas/alertText: You were slain by Rogue Pirate");
            Until(() => UI.current.deathPanel.activeInHierarchy, "death panel");
            Assert.Contains("Canvas/HeroStatsPanel/hpAmount: 0 / 100", Player.Sees);

            Player.Type("call DeathPanelScript.RespawnAtHome");
            Player.WaitFor("Canvas/HeroStatsPanel/hpAmount: 100 / 100");
            Assert.False(UI.current.deathPanel.activeInHierarchy);
            Assert.Equal(new Vector3(0f, 0f, 0f), Hero.current.transform.position);
            Assert.Equal(100.0, (double)record["hp"]);
        }
        finally { Heal(pirate); }
    }

    static bool FlewOver(string text, GameObject over) => Object.FindObjectsOfType<FlyAwayMessageScript>().Any(f => f.text.text == text && f.source == over);

    [Fact]
    public void DodgedAndBlockedFlyOverThoseWhoAvoidedTheBlow()
    {
        UserAccount a = Servers.NewAccount();
        var record = Character(a);
        record["x"] = 5.0;
        record["y"] = 2.0;
        record["blockChance"] = 1.0;
        record["sb1SpellId"] = 26L;
        record["spFire"] = 1L;
        GameServer.Npc pirate = Pirate;
        pirate.dodgeChance = 1.0;
        try
        {
            Enter(a);
            GameObject shown = Object.FindObjectsOfType<NPC>().First(n => n.inhabitantName == "Rogue Pirate").gameObject;
            Player.Type("call SelectScript.SelectNearestEnemy", "action Player.CastSpell1", "release Player.CastSpell1");
            Until(() => FlewOver("Dodged", shown), "dodged over the pirate");
            Assert.Equal(pirate.maxHp, pirate.hp);
            // Its claw comes back, and the hero's shield takes it.
            Until(() => FlewOver("Blocked", Hero.current.gameObject), "blocked over the hero");
            Assert.True(Object.FindObjectsOfType<FlyAwayMessageScript>().First(f => f.text.text == "Blocked").isBlock);
            Assert.Equal(100.0, (double)record["hp"]);
        }
        finally { Heal(pirate); }
    }

    [Fact]
    public void TestModeFightsTheNearestEnemyUntilTurnedOff()
    {
        UserAccount a = Servers.NewAccount();
        var record = Character(a);
        record["sb1SpellId"] = 26L;
        record["sb2SpellId"] = 31L;
        record["spFire"] = 1L;
        record["spWater"] = 1L;
        GameServer.Npc pirate = Pirate;
        try
        {
            Enter(a);
            Player.Type("call UI.ToggleDeveloperMenu", "call DeveloperToolsUIScript.ToggleTestMode true", "call UI.ToggleDeveloperMenu");
            // It picks the pirate, walks onto it and casts the highest ready slot first.
            Until(() => Hero.current.GetSpellCooldown(31) > 0, "Gush cast");
            Until(() => Hero.current.GetSpellCooldown(26) > 0, "Fireball cast while Gush cools down");
            Assert.StartsWith("Canvas/targetPanel/targetName: Rogue Pirate", Target);
            Until(() => pirate.hp <= pirate.maxHp - 2 * GameServer.SpellDamage, "both hit");
            Until(() => Distance.GetPrecise(Hero.current, Object.FindObjectsOfType<NPC>().First(n => n.inhabitantName == "Rogue Pirate")) < 0.5f, "walked onto it");

            // Turned off, the hero stands and casts no more (a cast already on its way still lands).
            Player.Type("call UI.ToggleDeveloperMenu", "call DeveloperToolsUIScript.ToggleTestMode false", "call UI.ToggleDeveloperMenu");
            Thread.Sleep(300);
            Vector3 stopped = Hero.current.transform.position;
            double hp = pirate.hp;
            Thread.Sleep(2500);
            Player.Type("wait 100");
            Assert.Equal(stopped, Hero.current.transform.position);
            Assert.Equal(hp, pirate.hp);
        }
        finally { Heal(pirate); }
    }
}
