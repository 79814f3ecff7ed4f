/*
 * Plays the cove quest chain end to end: talking to the quest NPC, taking, dropping and turning in
 * quests, killing a pirate with Fireball, and collecting, digging up and claiming a treasure. NPCs
 * are reached by screen touches that Player.Touch computes from the camera. Conversations advance
 * through FollowUpButtonScript.SelectFollowUp, which picks the first follow-up choice. Network
 * replies and cooldowns take real time, so WaitUntil runs frames at about 10 ms each. Results are
 * checked both in the client's Hero state and in the in-process server's character records.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

public class QuestsTests
{
    /// <summary>
    /// First throws if no NPC of that name is loaded.
    /// </summary>
    static NPC Npc(string name) => Object.FindObjectsOfType<NPC>().First(n => n.inhabitantName == name);

    /// <summary>A click (a touch) on that NPC where the camera shows it.</summary>
    static void Click(string name) => Player.Touch(name);

    /// <summary>Runs frames at about real pace until the condition holds.</summary>
    static void WaitUntil(System.Func<bool> done, int frames = 1000)
    {
        // The default of 1000 frames, with a 10 ms sleep per frame, allows at least ten seconds.
        Player.Until(done, frames);
        // The screen text is used as the failure message, so a timeout shows what was visible.
        Assert.True(done(), Player.Sees);
    }

    /// <summary>Selects Anastasia Lemaire and presses her interaction panel's Discuss button.</summary>
    static void Talk()
    {
        Click("Anastasia Lemaire");
        // The interaction panel showing proves the touch landed on the NPC and selected her.
        Assert.True(Npc("Anastasia Lemaire").npcInteractionUI.activeSelf);
        // The call is addressed by the object path of the spawned NPC instance.
        Player.Type("call anastasiaLemaire(Clone)/NPC.OpenConversation");
    }

    /// <summary>Enters with a hero who has a point in Fire and Fireball on the spell bar's first button.</summary>
    static string EnterAsFireMage()
    {
        UserAccount a = Servers.NewAccount();
        string name = World.NewCharacter(a);
        // The server's record is edited before entering, so the character loads with the Fire
        // point and the spell bar set.
        var record = Servers.Game.characters.Values.First(c => (string)c["inhabitantName"] == name);
        record["spFire"] = 1L;
        record["sb1SpellId"] = 26L;
        // Setting lastCharacterID makes World.Enter pick this character.
        a.lastCharacterID = (long)record["inhabitantID"];
        World.Enter(a);
        // The NPC's name on screen signals that the world has loaded.
        Player.WaitFor("Anastasia Lemaire");
        return name;
    }

    /// <summary>Selects the rogue pirate (once it stands again, if another test killed it) and casts Fireball whenever it is ready, until the pirate dies.</summary>
    static void KillThePirate()
    {
        // Waits up to 4000 frames for a living pirate, since an earlier kill may still be
        // respawning.
        WaitUntil(() => Object.FindObjectsOfType<NPC>().Any(n => n.inhabitantName == "Rogue Pirate" && n.alive), 4000);
        Click("Rogue Pirate");
        for (int i = 0; i < 4000 && Npc("Rogue Pirate").alive; i++)
        {
            // The cast is pressed and released on frames 0, 25, 50 and so on, so it is retried
            // shortly after each cooldown ends.
            if (i % 25 == 0) Player.Type("action Player.CastSpell1", "release Player.CastSpell1");
            Player.Type("wait 1");
            Thread.Sleep(10);
        }
    }

    /// <summary>
    /// Stays null until the hero accepts the cove quest.
    /// </summary>
    static Quest HerQuest => Hero.current.quests.FirstOrDefault(q => q.name == "Pirates in the Cove");

    [Fact]
    public void TalkToAnNpc()
    {
        // World.Enter returns the character name, which the greeting should include.
        string name = World.Enter();
        Player.WaitFor("Anastasia Lemaire");
        Talk();
        string screen = Player.WaitFor("conversationText: Ahoy, " + name + ". Rogue pirates have overrun the cove.");
        Assert.Contains("conversationPanel/npcNameText: Anastasia Lemaire", screen);
        Assert.Contains("followUpPrefab(Clone)/choiceText: How can I help?", screen);
        Assert.Contains("followUpPrefab(Clone)/choiceText: Farewell.", screen);

        Player.Type("call FollowUpButtonScript.SelectFollowUp");
        screen = Player.WaitFor("conversationText: Drive off one of those rogue pirates and I'll owe you.");
        Assert.Contains("choiceText: I'll do it.", screen);
        Assert.DoesNotContain("How can I help?", screen);

        // Closing without accepting must leave the hero with no cove quest.
        Player.Type("call UI.CloseConversation", "wait 1");
        Assert.DoesNotContain("conversationPanel", Player.Sees);
        Assert.Null(HerQuest);
    }

    [Fact]
    public void TakeTurnInAndDropQuests()
    {
        string name = EnterAsFireMage();
        // The server keeps quests keyed by id strings. This test uses "2" for the bottle quest and
        // "1" for the cove quest.
        var quests = (Dictionary<string, object>)Servers.Game.characters.Values.First(c => (string)c["inhabitantName"] == name)["quests"];
        // The side quest a new character carries can be dropped; its goal's waypoint is in another zone.
        Player.Type("call UI.ToggleQuestPanel", "call QuestButtonUIScript.ShowQuest");
        string screen = Player.WaitFor("questText: A bottle washed up with a message");
        Assert.Contains("questScrollContent/questButtonPrefab(Clone)/questNameText:    Message in a Bottle", screen);
        Assert.Contains("dropQuestButtonText: Drop Quest", screen);
        // A side quest can be dropped, so its drop button is enabled.
        Assert.True(QuestUIScript.current.dropQuestButton.interactable);
        Player.Type("call QuestGoalButtonUIScript.ShowGoal", "call QuestUIScript.SetWaypoint");
        Player.WaitFor("Waypoint is located in another zone.");
        // A goal in another zone sets no waypoint.
        Assert.Null(Hero.current.waypoint);
        Player.Type("call QuestUIScript.SendDropQuestRequest");
        WaitUntil(() => !Player.Sees.Contains("Message in a Bottle"));
        // Dropping removes the quest from the server record, not only from the panel.
        Assert.False(quests.ContainsKey("2"));
        Player.Type("call UI.ToggleQuestPanel");

        // Anastasia's marker shows until she has given her quest.
        WaitUntil(() => Npc("Anastasia Lemaire").questAvailableIndicator.activeSelf);
        Talk();
        Player.WaitFor("Rogue pirates have overrun the cove.");
        Player.Type("call FollowUpButtonScript.SelectFollowUp");
        Player.WaitFor("I'll do it.");
        Player.Type("call FollowUpButtonScript.SelectFollowUp");
        WaitUntil(() => HerQuest != null && !Npc("Anastasia Lemaire").questAvailableIndicator.activeSelf);

        // A story quest: its description loads, and it can't be dropped.
        Player.Type("call UI.ToggleQuestPanel", "call QuestButtonUIScript.ShowQuest");
        screen = Player.WaitFor("questText: Anastasia Lemaire wants the rogue pirates gone from Smugglers' Cove.");
        Assert.Contains("questNameText:    Pirates in the Cove", screen);
        Assert.Contains("goalNameText:    Drive off a rogue pirate 0/1", screen);
        Assert.Contains("dropQuestButtonText: Cannot Drop Story Quests", screen);
        // Story quests cannot be dropped, so the drop button is disabled.
        Assert.False(QuestUIScript.current.dropQuestButton.interactable);
        Player.Type("call UI.ToggleQuestPanel");

        // The kill completes the goal, and she waits for the turn-in; it also brings a piece of a treasure map.
        KillThePirate();
        // The kill has to produce three results before continuing: the goal completes, the turn-in
        // marker appears, and one treasure entry exists.
        WaitUntil(() => HerQuest.questGoals[0].completed && Npc("Anastasia Lemaire").questTurnInIndicator.activeSelf && Hero.current.GetTreasure().Count == 1);
        Assert.Equal(1, HerQuest.questGoals[0].numberCompleted);
        Assert.Equal(1, Hero.current.GetTreasure()[0].mapPiecesAcquired);
        Talk();
        Player.WaitFor("conversationText: You did it! The cove breathes easier.");
        Player.Type("call FollowUpButtonScript.SelectFollowUp");
        WaitUntil(() => HerQuest.completed && !Npc("Anastasia Lemaire").questTurnInIndicator.activeSelf);
        Player.Type("call UI.ToggleQuestPanel");
        Player.WaitFor("questNameText:    <Complete>Pirates in the Cove");
        // The turn-in is also stored as complete in the server's record.
        Assert.True((bool)((Dictionary<string, object>)quests["1"])["complete"]);
    }

    /// <summary>Asks Anastasia about Lady Dubois, which brings a piece of her map, and says farewell.</summary>
    static void AskAboutLadyDubois(int pieces)
    {
        Talk();
        Player.WaitFor("choiceText: Tell me about Lady Dubois.");
        Player.Type("call FollowUpButtonScript.SelectFollowUp");
        Player.WaitFor("conversationText: Lady Dubois buried her fortune in this cove.");
        Player.Type("call FollowUpButtonScript.SelectFollowUp");
        WaitUntil(() => Hero.current.GetTreasure().Sum(t => t.mapPiecesAcquired) == pieces);
    }

    [Fact]
    public void FindDigUpAndClaimTheTreasure()
    {
        string name = World.Enter();
        var record = Servers.Game.characters.Values.First(c => (string)c["inhabitantName"] == name);
        // The gold is read before the claim so the reward of 100 can be checked as a difference.
        long gold = (long)record["gold"];
        Player.WaitFor("Anastasia Lemaire");
        Talk();
        Player.WaitFor("Rogue pirates have overrun the cove.");
        Player.Type("call FollowUpButtonScript.SelectFollowUp");
        Player.WaitFor("I'll do it.");
        Player.Type("call FollowUpButtonScript.SelectFollowUp");
        // The cove quest must be taken before the treasure questions are asked.
        WaitUntil(() => HerQuest != null);
        AskAboutLadyDubois(1);
        Player.Type("call UI.ToggleTreasurePanel", "call TreasureButtonUIScript.ShowTreasure");
        Assert.Contains("treasureText: Lady Dubois' Treasure | Map Pieces: 1 / 2 | Location: Uknown", Player.Sees);
        Player.Type("call UI.ToggleTreasurePanel");
        AskAboutLadyDubois(2);

        // The whole map names the place and sets the waypoint there; the spot shows.
        Player.Type("call UI.ToggleTreasurePanel", "call TreasureButtonUIScript.ShowTreasure", "call TreasureUIScript.SetWaypoint");
        Assert.Contains("treasureText: Lady Dubois' Treasure | Map Pieces: 2 / 2 | Location: Smugglers' Cove | Depth Dug: 0", Player.Sees);
        // With both pieces collected, the waypoint is set to (-4, 2).
        Assert.Equal((-4f, 2f), (Hero.current.waypoint.x, Hero.current.waypoint.y));
        Assert.Equal(new Vector3(-4f, 2f, 0f), UI.current.waypointBeacon.transform.position);
        Assert.True(Hero.current.waypointIndicator.activeSelf);
        Player.Type("call TreasureUIScript.ClearWaypoints", "wait 1");
        // Unity's == null is true for a destroyed object, so this confirms the beacon was removed.
        Assert.True(UI.current.waypointBeacon == null);
        Assert.False(Hero.current.waypointIndicator.activeSelf);
        Player.Type("call UI.ToggleTreasurePanel");
        // The dig spot object must exist before walking to it.
        WaitUntil(() => Object.FindObjectOfType<TreasureLandscapeScript>() != null);

        // Walk there; dig until it is dug, then claim it.
        if (UI.current.introScreenPanel.activeSelf) Player.Type("call IntroScreenUIScript.Close");
        WaitUntil(() => !UI.current.introScreenPanel.activeSelf);
        // Moving left for 40 frames and then up for 20 brings the hero to the dig spot, which
        // shows its interaction panel.
        Player.Type("action Player.Move -1 0", "wait 40", "release Player.Move", "action Player.Move 0 1", "wait 20", "release Player.Move", "wait 2");
        Assert.True(Object.FindObjectOfType<TreasureLandscapeScript>().interactionUI.activeSelf);
        Player.Type("call TreasureLandscapeScript.OpenTreasureUI");
        Assert.Contains("titleText: Dig for the treasure of Lady Dubois' Treasure", Player.Sees);
        TreasureDigUIScript dig = TreasureDigUIScript.current;
        // Three digs should fill the bar to 1/3, 2/3 and then 1, compared exactly as depth / 3f.
        for (int depth = 1; depth <= 3; depth++)
        {
            WaitUntil(() => dig.digbutton.interactable);
            Player.Type("call TreasureDigUIScript.Dig");
            WaitUntil(() => dig.progresssBar.fillAmount == depth / 3f);
        }
        WaitUntil(() => dig.claimButton.interactable);
        Player.Type("call TreasureDigUIScript.Claim");
        // Claiming marks treasure 1 claimed and adds 100 gold, checked against the server record
        // below.
        WaitUntil(() => Hero.current.GetTreasureByID(1).treasureClaimed && Hero.current.gold == gold + 100);
        Assert.False(UI.current.treasureDigPanel.activeSelf);
        Assert.Equal(gold + 100, record["gold"]);
        Player.Type("call UI.ToggleTreasurePanel");
        Player.WaitFor("treasureNameText:    <Claimed>Lady Dubois' Treasure");
    }
}
