/*
 * Drives the game client through its skill-point, spell-bar, character, options and developer
 * panels, checking both what the screen shows (Player.Sees) and the character record the game
 * server keeps. Most tests start with Enter, which makes a fresh character on the server and lets
 * the test edit its record before the client loads it. Enter then returns that same live
 * dictionary, so later asserts read what the server stored. Panel actions go through Player.Type
 * commands ("call", "set", "action", "wait") and direct button clicks. Server effects arrive
 * asynchronously, so they are awaited with Player.WaitFor or Until before any assert.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class SkillsTests
{
    /// <summary>
    /// Invokes the click handler directly, passing null in place of pointer event data, so no
    /// raycast or pointer position is involved.
    /// </summary>
    static void Click(Button button) => button.OnPointerClick(null);

    /// <summary>The spell assignment panel's button for that bar slot.</summary>
    static Button Slot(int n) => UI.current.spellAssignmentMapper.transform.Find(n.ToString()).GetComponent<Button>();

    /// <summary>A character of a new account that has been in the world before (no intro), as the server keeps it; the test sets what the hero needs before entering.</summary>
    static Dictionary<string, object> Enter(Action<Dictionary<string, object>> set = null, UserAccount a = null)
    {
        // Without a given account a new one is made, so the character created below is that
        // account's only one.
        a ??= Servers.NewAccount();
        string name = World.NewCharacter(a);
        // Looks the record up by the generated name, which is random per call, to get the
        // server-side dictionary itself.
        var record = Servers.Game.characters.Values.First(c => (string)c["inhabitantName"] == name);
        // World.Enter uses characters[a.lastCharacterID] once the account has a character, so this
        // makes it enter this character rather than create another.
        a.lastCharacterID = (long)record["inhabitantID"];
        // Cleared so the client treats the character as returning and skips the race intro.
        record["newChar"] = false;
        // Runs before World.Enter so the client loads the edited values (skill points, spell-bar
        // ids, inventory) when it signs in.
        set?.Invoke(record);
        World.Enter(a);
        // World.Enter only waits for the level text; waiting for the Townsman's name makes sure
        // the zone's NPCs are shown before the test acts.
        Player.WaitFor("Townsman");
        return record;
    }


    /// <summary>Runs frames at about real pace until the condition holds.</summary>
    static void Until(Func<bool> done)
    {
        // Player.Until stops after 1500 frames; asserting afterwards turns a timeout into a
        // failure instead of a silent pass.
        Player.Until(done, 1500);
        Assert.True(done());
    }

    [Fact]
    public void SkillPoints()
    {
        var record = Enter();
        // A new character has 6 skill points, none used.
        Player.Type("call UI.ToggleSkillPointSelector", "wait 1");
        Assert.Contains("skillPointsPanel/spUsed: Skill Points Used 0 / 6", Player.Sees);
        // A school's preview names what its points open: Scatter Shot at 15, not 10.
        Player.Type("call SkillPointsPanelScript.ShowMarksmanshipInfo 10");
        Assert.Contains("skillPointsPanel/spellName: Armor Piercing", Player.Sees);
        // The pattern requires Hobble to be the last entry on the allSpellsText line at 10 points,
        // so nothing that opens at 15 may show yet.
        Assert.Matches("allSpellsText: Bows/Guns Spells: .* \\| Shoot: .* \\| Hobble: [^|]*\n", Player.Sees);
        Player.Type("call SkillPointsPanelScript.ShowMarksmanshipInfo 15");
        Assert.Contains("| Scatter Shot: ", Player.Sees);

        // Fire, fortitude and lightning take 3 of the 6 points; the four sword clicks then ask for
        // 4 of the remaining 3, so the fourth is refused with the alert below.
        Player.Type("call fire/SkillPointsSelectScript.AddPoint", "call fortitude/SkillPointsSelectScript.AddPoint", "call lightning/SkillPointsSelectScript.AddPoint");
        for (int i = 0; i < 4; i++) Player.Type("call sword/SkillPointsSelectScript.AddPoint");
        Assert.Contains("Canvas/alertText: You have already assigned all 6 skill points available", Player.Sees);
        Assert.Contains("skillPointsPanel/spUsed: Skill Points Used 6 / 6", Player.Sees);
        Player.Type("call SkillPointsPanelScript.Apply");
        // Apply sends the points to the server; the fortitude point raises max HP from 100 to 101,
        // which marks the update as arrived.
        Player.WaitFor("Canvas/HeroStatsPanel/hpAmount: 100 / 101");
        // Record and hero agree on 1 + 1 + 1 + 3 = 6 points.
        Assert.Equal((1L, 1L, 1L, 3L), ((long)record["spFire"], (long)record["spFortitude"], (long)record["spLightning"], (long)record["spSword"]));
        Assert.Equal((1, 1, 3), (Hero.current.spFire, Hero.current.spLightning, Hero.current.spSword));
        Assert.Contains("skillPointsPanel/spUsed: Skill Points Used 6 / 6", Player.Sees);

        // Taking the sword's points back returns them.
        for (int i = 0; i < 3; i++) Player.Type("call sword/SkillPointsSelectScript.RemovePoint");
        // 6 used minus the 3 sword points taken back leaves 3.
        Assert.Contains("skillPointsPanel/spUsed: Skill Points Used 3 / 6", Player.Sees);
        Player.Type("call SkillPointsPanelScript.Apply");
        // The record is checked only once the hero shows the change from the server.
        Until(() => Hero.current.spSword == 0);
        Assert.Equal(0L, record["spSword"]);
    }

    [Fact]
    public void SpellsAndTheSpellBar()
    {
        // One point each in fire, sword and healing; the chooser must list the three spells
        // checked below and not Precision Strike.
        var record = Enter(r => { r["spFire"] = 1L; r["spSword"] = 1L; r["spHealing"] = 1L; });
        Player.Type("call UI.ToggleSpellAssignmentPanel");
        // Slot 1 of the assignment panel opens the spell chooser for bar button 1.
        Click(Slot(1));
        string screen = Player.Sees;
        Assert.Contains("spellChoserPanel/fireball/name: Fireball", screen);
        Assert.Contains("spellChoserPanel/swordSlash/name: Sword Slash", screen);
        Assert.Contains("spellChoserPanel/innerSurge/name: Inner Surge", screen);
        Assert.DoesNotContain("Precision Strike", screen);
        // Each school's filter lists its own spells only.
        Player.Type("set SpellChooseUIScript.fireToggle true");
        Assert.DoesNotContain("Sword Slash", Player.Sees);
        Player.Type("set SpellChooseUIScript.swordsToggle true");
        Assert.DoesNotContain("Fireball", Player.Sees);
        Assert.Contains("Sword Slash", Player.Sees);
        // Resets the filter to all schools before showing spell 41, which the next assert expects
        // to be Inner Surge.
        Player.Type("set SpellChooseUIScript.allToggle true", "call SpellChooseUIScript.ShowSpellInfo 41");
        Assert.Contains("spellChoserPanel/spellName: Inner Surge", Player.Sees);
        Assert.Contains("spellChoserPanel/cooldownText: 10s", Player.Sees);
        // Assigns the spell in the info view to the slot opened earlier; the bar, the mapper label
        // and the server's sb1SpellId all change.
        Player.Type("call SpellChooseUIScript.SelectFromInfo");
        Player.WaitFor("mouseSpellBar/button1/spellText: Inner Surge");
        Assert.Contains("spellAssignmentMapper/spell1Text: Inner Surge", Player.Sees);
        Assert.Equal(41L, record["sb1SpellId"]);

        // A spell in cooldown stays on its button.
        Player.Type("call UI.ToggleSpellAssignmentPanel", "action Player.CastSpell1", "release Player.CastSpell1", "wait 2");
        Assert.True(Hero.current.GetSpellCooldown(41) > 0);
        Player.Type("call UI.ToggleSpellAssignmentPanel");
        Click(Slot(1));
        // Twenty frames give the refused swap time to come back before the checks.
        Player.Type("call SpellChooseUIScript.Select 26", "wait 20");
        Assert.Contains("Canvas/alertText: Sorry, you cannot swap spells in cooldown", Player.Sees);
        Assert.Contains("mouseSpellBar/button1/spellText: Inner Surge", Player.Sees);
        // The server still holds 41, so the refusal covers the record, not just the screen.
        Assert.Equal(41L, record["sb1SpellId"]);
    }

    [Fact]
    public void SwordSpellInfoCountsTheLeadSwordAtItsWeight()
    {
        // Moves the Cutlass from its bag key to key "6", keeping the same item dictionary, before
        // the client loads the inventory.
        Enter(r =>
        {
            var bags = (Dictionary<string, object>)r["fullInventory"];
            string slot = bags.First(i => (string)((Dictionary<string, object>)i.Value)["name"] == "Cutlass").Key;
            bags["6"] = bags[slot];
            bags.Remove(slot);
        });
        Player.Type("call UI.ToggleSpellAssignmentPanel");
        Click(Slot(1));
        // Poisoned Blade deals 80% of the Cutlass's 12.
        Player.Type("set SpellChooseUIScript.allToggle true", "call SpellChooseUIScript.ShowSpellInfo 203");
        // 12 × 0.8 = 9.6; the trailing newline pins the text to exactly 9, so the panel drops the
        // fraction rather than rounding to 10.
        Assert.Contains("spellChoserPanel/damageText: 9\n", Player.Sees);
    }

    [Fact]
    public void CharacterAndStats()
    {
        Enter();
        Player.Type("call UI.ToggleSkillPointSelector");
        // One point each in four schools; the max HP of 101 awaited below shows the update
        // arrived.
        foreach (string school in new[] { "fortitude", "endurance", "stealth", "shield" }) Player.Type("call " + school + "/SkillPointsSelectScript.AddPoint");
        Player.Type("call SkillPointsPanelScript.Apply");
        Player.WaitFor("Canvas/HeroStatsPanel/hpAmount: 100 / 101");
        // Closes the selector before opening the character panel.
        Player.Type("call UI.ToggleSkillPointSelector", "call UI.ToggleCharacterPanel", "wait 2");
        string screen = Player.Sees;
        // Each expected value ends in a newline so only an exact value matches; these are the
        // stats for one point in each of the four schools at level 1.
        foreach (string stat in new[] { "characterLevelText: 1", "characterXPText: 0", "hpText: +1%", "maxHpText: 101", "cooldownReductionText: +1.25%", "dodgeText: 0.5%", "blockText: 1%" })
            Assert.Contains("characterPanel/" + stat + "\n", screen);
        Assert.Contains("characterPanel/characterNameText: " + Hero.current.inhabitantName, screen);

        Player.Type("call UI.ToggleCharacterPanel");
        Player.Touch("Townsman");
        Player.Type("wait 2");
        screen = Player.Sees;
        // The target name carries a numeric suffix after the NPC's name.
        Assert.Matches("Canvas/targetPanel/targetName: Townsman [0-9]+\n", screen);
        Assert.Contains("Canvas/targetPanel/targetLevel: Level: 1", screen);
        Assert.Contains("Canvas/targetPanel/hpAmount: 100 / 100", screen);
    }

    [Fact]
    public void Options()
    {
        UserAccount a = Servers.NewAccount();
        Enter(a: a);
        // Touch controls on, NPC and enemy names off, zoom 15, touch bar size 0.7, resolution
        // entry 1, quality 4 and windowed mode; then the resolution is applied and the panel
        // closed.
        Player.Type("call UI.ToggleOptionsPanel", "set OptionsPanelUIScript.touchToggle true", "set OptionsPanelUIScript.npcNameToggle false",
            "set OptionsPanelUIScript.enemyNameToggle false", "set OptionsPanelUIScript.zoomSlider 15", "set OptionsPanelUIScript.touchSBSizeSlider 0.7",
            "set OptionsPanelUIScript.resolutionDropdown 1", "set OptionsPanelUIScript.qualityDropdown 4",
            "set OptionsPanelUIScript.windowedToggle true", "call OptionsPanelUIScript.SetResolution", "call OptionsPanelUIScript.Close", "wait 1");
        string screen = Player.Sees;
        // With name display off, neither NPC's name appears.
        Assert.DoesNotContain("Townsman", screen);
        Assert.DoesNotContain("Rogue Pirate", screen);
        Assert.Contains("touchSpellBar/button1/spellText: Empty", screen);
        // Touch controls replace the mouse spell bar entirely.
        Assert.DoesNotContain("mouseSpellBar", screen);
        Assert.Equal(15f, CameraScript.current.camera.orthographicSize);
        Assert.Equal(4, QualitySettings.GetQualityLevel());
        Assert.False(Screen.fullScreen);
        // The same choices as PlayerPrefs stores them: 1 for on, 0 for off, and resolution entry 1
        // kept as width 1920.
        Assert.Equal((1, 0, 0, 4, 1920), (PlayerPrefs.GetInt("touchcontrols"), PlayerPrefs.GetInt("showNPCNames"), PlayerPrefs.GetInt("showEnemyNames"), PlayerPrefs.GetInt("UnityGraphicsQuality"), PlayerPrefs.GetInt("Screenmanager Resolution Width")));

        // The next start reads them back: at the login screen's options, and in the world.
        string saved = PlayerPrefs.file;
        Player.Type("call UI.LogOff", "wait 5");
        // UI.touchControls is static and outlives the log-off, so it is cleared by hand; the
        // restarted client must get touch controls from the saved prefs.
        UI.touchControls = false;
        // The callback receives the new client's prefs file path; copying the saved file there
        // carries the choices into the restart.
        Player.Start(file => File.Copy(saved, file, true));
        Player.Type("call LoginScreenUIScript.ToggleOptions");
        OptionsPanelUIScript options = OptionsPanelUIScript.current;
        Assert.Equal((true, false, false, true, 15f, 0.7f), (options.touchToggle.isOn, options.npcNameToggle.isOn, options.enemyNameToggle.isOn, options.windowedToggle.isOn, options.zoomSlider.value, options.touchSBSizeSlider.value));
        // Quality level 4 is labelled Good and resolution entry 1 is 1920x1080 at 60Hz.
        Assert.Contains("qualityDropdown/Label: Good", Player.Sees);
        Assert.Contains("resolutionDropdown/Label: 1920x1080 @ 60Hz", Player.Sees);
        // Into the world from that start, as World.Enter goes, without opening the options first.
        UI.touchControls = false;
        // SignIn rather than World.Enter, because World.Enter begins with Player.Start and would
        // start the client again; the slot is then chosen by hand as World.Enter does.
        World.SignIn(a);
        Player.WaitFor("slot1/buttonText: Select");
        Player.Type("call slot1/CharacterSlotScript.SelectCreate");
        Player.WaitFor("touchSpellBar/button1/spellText: Empty");
        // Twenty frames let the zone fill, so the missing Townsman name comes from the name
        // setting.
        Player.Type("wait 20");
        Assert.DoesNotContain("Townsman", Player.Sees);
        Assert.Equal(15f, CameraScript.current.camera.orthographicSize);
        Player.Type("call UI.ToggleOptionsPanel");
        Assert.Equal((true, false, false), (OptionsPanelUIScript.current.touchToggle.isOn, OptionsPanelUIScript.current.npcNameToggle.isOn, OptionsPanelUIScript.current.enemyNameToggle.isOn));
        // The engine's own settings go back for the tests after this one.
        QualitySettings.SetQualityLevel(3);
        Screen.fullScreen = true;
        UI.touchControls = false;
    }

    [Fact]
    public void DeveloperTools()
    {
        // Points in healing and fire, with spells 41 and 26 on bar buttons 1 and 2.
        var record = Enter(r => { r["spHealing"] = 1L; r["sb1SpellId"] = 41L; r["spFire"] = 1L; r["sb2SpellId"] = 26L; });
        Player.Type("call UI.ToggleDeveloperMenu", "wait 1");
        Assert.Contains("developerMenu/versionText:    Version 0.2 Build 210 Server: localhost", Player.Sees);
        Player.Type("set DeveloperToolsUIScript.goldInput 50", "call DeveloperToolsUIScript.AddGold");
        // Gold reaches the hero asynchronously.
        Until(() => Hero.current.gold == 50);
        Player.Type("set DeveloperToolsUIScript.setLevelInput 5", "call DeveloperToolsUIScript.SetLevel");
        Player.WaitFor("HeroStatsPanel/heroLevel: Level: 5");
        // A level beyond 20 is not sent.
        Player.Type("set DeveloperToolsUIScript.setLevelInput 25", "call DeveloperToolsUIScript.SetLevel", "wait 10");
        // Gold and level in the record are still 50 and 5 after the refused level 25.
        Assert.Equal((50L, 5L), ((long)record["gold"], (long)record["level"]));

        // Cooldowns end at once.
        Player.Type("call UI.ToggleDeveloperMenu", "action Player.CastSpell1", "release Player.CastSpell1", "wait 2");
        Assert.True(Hero.current.GetSpellCooldown(41) > 0);
        Player.Type("call UI.ToggleDeveloperMenu", "call DeveloperToolsUIScript.SendCooldownReset");
        Until(() => Hero.current.GetSpellCooldown(41) <= 0);

        // Quests must be emptied both on the hero and in the server record.
        Player.Type("call DeveloperToolsUIScript.SendQuestAndConvoReset", "wait 10");
        Assert.Empty(Hero.current.quests);
        Assert.Empty((Dictionary<string, object>)record["quests"]);

        // Test mode fights the nearest enemy through the server.
        Player.Type("set DeveloperToolsUIScript.zoneTransportInput 12", "call DeveloperToolsUIScript.TransportToZone");
        Player.WaitFor("scene: SmugglersCoveCoast");
        Player.WaitFor("Townsman");
        // The first enemy of zone 12 in the server's own list, whose hp the test-mode fight must
        // lower.
        GameServer.Npc pirate = Servers.Game.NpcsIn(12).First(n => n.enemy);
        Player.Type("call UI.ToggleDeveloperMenu", "call DeveloperToolsUIScript.ToggleTestMode true");
        Assert.Contains("developerMenu/testModeStatusText:    Enabled", Player.Sees);
        Until(() => pirate.hp < pirate.maxHp);
        // Test mode is turned off before the reset below.
        Player.Type("call DeveloperToolsUIScript.ToggleTestMode false", "call DeveloperToolsUIScript.LogPlayersToConsole");

        // A character reset starts the character over with the chosen skill, from the login screen.
        Player.Type("set DeveloperToolsUIScript.closeCombatToggle true", "call DeveloperToolsUIScript.SendCharacterReset");
        Player.WaitFor("scene: Login");
        // The record is read only after the level is back to 1.
        Until(() => (long)record["level"] == 1);
        // Skill, gold, fire points, bar slot, zone and newChar are all back to a new character's
        // values.
        Assert.Equal(("closeCombat", 0L, 0L, 0L, GameServer.StartZone, true), ((string)record["skill"], (long)record["gold"], (long)record["spFire"], (long)record["sb1SpellId"], (long)record["zoneId"], (bool)record["newChar"]));
    }
}
