// Stand-in for the game server's conversations, quests and treasure maps.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

public partial class GameServer
{
    /// <summary>Anastasia Lemaire of Smugglers' Cove gives the story quest; a new character carries the side quest.</summary>
    const long QuestGiver = 2001, PirateQuest = 1, BottleQuest = 2, PirateGoal = 1, BottleGoal = 2, DuboisMap = 1;

    /// <summary>What the quest giver says (the client's "<player>" names the hero), and the follow-ups each step offers.</summary>
    static readonly Dictionary<long, (string script, long[] followUps)> Talks = new Dictionary<long, (string, long[])>
    {
        [1] = ("Ahoy, <player>. Rogue pirates have overrun the cove.", new[] { 1L, 2L, 3L }),
        [2] = ("Drive off one of those rogue pirates and I'll owe you.", new[] { 4L, 3L }),
        [3] = ("Lady Dubois buried her fortune in this cove. Here, a scrap of her map.", new[] { 3L }),
        [4] = ("Those pirates are still out there, <player>.", new[] { 2L, 3L }),
        [5] = ("You did it! The cove breathes easier.", new[] { 5L }),
        [6] = ("Thank you again, <player>.", new[] { 2L, 3L }),
    };

    static readonly Dictionary<long, (string choice, bool close)> FollowUps = new Dictionary<long, (string, bool)>
    {
        [1] = ("How can I help?", false), [2] = ("Tell me about Lady Dubois.", false), [3] = ("Farewell.", true),
        [4] = ("I'll do it.", true), [5] = ("Glad to help.", true)
    };

    static readonly Dictionary<long, string> QuestDescriptions = new Dictionary<long, string>
    {
        [PirateQuest] = "Anastasia Lemaire wants the rogue pirates gone from Smugglers' Cove.",
        [BottleQuest] = "A bottle washed up with a message: someone waits on Smugglers' Cove Coast."
    };

    /// <summary>A quest as the client reads it: "complete" on the quest, "completed" on each goal, goals keyed by id.</summary>
    static Dictionary<string, object> NewQuest(long id)
    {
        bool pirates = id == PirateQuest;
        var goal = new Dictionary<string, object>
        {
            ["name"] = pirates ? "Drive off a rogue pirate" : "Find the bottle's writer",
            ["description"] = pirates ? "The rogue pirates lurk east of the docks." : "Look for the writer on Smugglers' Cove Coast.",
            ["amount"] = 1L, ["numberCompleted"] = 0L, ["completed"] = false, ["questID"] = id,
            ["waypointZoneID"] = pirates ? StartZone : 12L, ["waypointX"] = pirates ? 6.0 : 10.0, ["waypointY"] = 2.0,
            ["objectiveNPCID"] = 0L, ["turnInNPCID"] = pirates ? QuestGiver : 0L
        };
        return new Dictionary<string, object>
        {
            // typeID 1 is a story quest, 2 a side quest.
            ["id"] = id, ["name"] = pirates ? "Pirates in the Cove" : "Message in a Bottle", ["typeID"] = pirates ? 1L : 2L, ["level"] = 1L,
            ["complete"] = false, ["questGoals"] = new Dictionary<string, object> { [(pirates ? PirateGoal : BottleGoal).ToString()] = goal }
        };
    }

    /// <summary>Lady Dubois' map: two pieces, dug up in Smugglers' Cove where trigger 4 reveals the spot.</summary>
    static Dictionary<string, object> NewMap() => new Dictionary<string, object>
    {
        ["id"] = DuboisMap, ["name"] = "Lady Dubois' Treasure", ["description"] = "Where the cove's palms lean, Lady Dubois hid her fortune.",
        ["mapPieces"] = 2L, ["mapPiecesAcquired"] = 1L, ["depth"] = 3L, ["depthDug"] = 0L, ["zoneID"] = StartZone,
        ["x"] = -4.0, ["y"] = 2.0, ["completeMapZoneTriggerID"] = 4L, ["treasureClaimed"] = false
    };

    /// <summary>Adds this part's NPCs to the world, and keeps each client's quest markers ("qa") current.</summary>
    void PopulateQuests()
    {
        npcs.Add(new Npc { id = QuestGiver, zone = StartZone, type = 22, name = "Anastasia Lemaire", x0 = -2.0, y0 = -1.0 });
        new Thread(() =>
        {
            while (true)
            {
                Thread.Sleep(100);
                List<Session> all;
                lock (sessions) all = sessions.Where(s => s.character != null).ToList();
                // A client that is (re)entering a zone builds its NPCs anew, so it hears the markers again.
                foreach (Session s in all.Where(s => !s.updating)) s.Forget("qa");
                foreach (Session s in all.Where(s => s.updating))
                    try { if (s.Changes("qa", s.Markers()) is var m && m.Count > 0) s.Update(new Dictionary<string, object> { ["qa"] = m }); }
                    // A client that leaves meanwhile: its stream closes and its character goes.
                    catch (Exception e) when (e is System.IO.IOException or ObjectDisposedException or NullReferenceException or ArgumentNullException) { }
            }
        }) { IsBackground = true }.Start();
    }

    public partial class Session
    {
        /// <summary>The conversation step this client was last shown; its follow-ups are the ones it may choose.</summary>
        long convo;

        Dictionary<string, object> QuestLog() => (Dictionary<string, object>)character["quests"];
        Dictionary<string, object> Quest(long id) => QuestLog().TryGetValue(id.ToString(), out object q) ? (Dictionary<string, object>)q : null;
        Dictionary<string, object> Map() => ((Dictionary<string, object>)character["treasure"]).TryGetValue(DuboisMap.ToString(), out object t) ? (Dictionary<string, object>)t : null;

        /// <summary>An enemy this hero killed: the goal that counts the cove's enemies advances, and the treasure map may gain a piece.</summary>
        public void Killed(Npc npc)
        {
            if (character == null || npc.zone != StartZone) return;
            Dictionary<string, object> goal = null;
            lock (character)
                if (Quest(PirateQuest) is { } q && !(bool)q["complete"] && ((Dictionary<string, object>)q["questGoals"])[PirateGoal.ToString()] is Dictionary<string, object> g && !(bool)g["completed"])
                {
                    goal = g;
                    goal["numberCompleted"] = (long)goal["numberCompleted"] + 1;
                    goal["completed"] = (long)goal["numberCompleted"] >= (long)goal["amount"];
                }
            if (goal != null)
            {
                Update(new Dictionary<string, object> { ["qgp"] = new Dictionary<string, object> { [PirateGoal.ToString()] = goal["numberCompleted"] } });
                if ((bool)goal["completed"]) Update(new Dictionary<string, object> { ["cqg"] = PirateGoal });
            }
            AwardPiece();
        }

        /// <summary>The quest-available marker over each quest giver of the hero's zone.</summary>
        public Dictionary<string, object> Markers()
        {
            lock (character) return Zone == StartZone ? new Dictionary<string, object> { [QuestGiver.ToString()] = Quest(PirateQuest) == null } : new Dictionary<string, object>();
        }

        /// <summary>Answers this part's commands; false for a command that is not its own.</summary>
        bool Quests(string command, Dictionary<string, object> c)
        {
            switch (command)
            {
                case "mconvo":
                    if (Long(c, "npcID") != QuestGiver) return false;
                    if (Zone != StartZone) return true;
                    lock (character)
                    {
                        var q = Quest(PirateQuest);
                        var goal = (Dictionary<string, object>)((Dictionary<string, object>)q?["questGoals"])?[PirateGoal.ToString()];
                        Talk(q == null ? 1 : (bool)q["complete"] ? 6 : (bool)goal["completed"] ? 5 : 4);
                    }
                    return true;
                case "cfup":
                    long f = Long(c, "followUpID");
                    if (!Talks.TryGetValue(convo, out var talk) || !talk.followUps.Contains(f)) return false;
                    convo = 0;
                    switch (f)
                    {
                        case 1: Talk(2); break;
                        case 2: AwardPiece(); Talk(3); break;
                        case 4:
                            Dictionary<string, object> quest = NewQuest(PirateQuest);
                            lock (character) { if (Quest(PirateQuest) != null) break; QuestLog()[PirateQuest.ToString()] = quest; }
                            Send(new Dictionary<string, object> { ["squest"] = quest });
                            break;
                        case 5:
                            lock (character) { if (Quest(PirateQuest) is not { } q || (bool)q["complete"]) break; q["complete"] = true; }
                            Send(new Dictionary<string, object> { ["cq"] = PirateQuest });
                            break;
                    }
                    return true;
                case "qloaddesc":
                    long id = Long(c, "questID");
                    bool has;
                    lock (character) has = Quest(id) != null;
                    if (has) Send(new Dictionary<string, object> { ["qdesc"] = new Dictionary<string, object> { [id.ToString()] = QuestDescriptions[id] } });
                    return true;
                case "dquest":
                    id = Long(c, "questID");
                    // Story quests stay; a completed quest is no longer the hero's to drop.
                    lock (character)
                    {
                        if (Quest(id) is not { } q || (bool)q["complete"] || (long)q["typeID"] == 1) return true;
                        QuestLog().Remove(id.ToString());
                    }
                    Send(new Dictionary<string, object> { ["dquest"] = id });
                    return true;
                case "tdig":
                    // One dig a request, on a complete map in the hero's zone, until the treasure's depth.
                    long depth;
                    lock (character)
                    {
                        if (Long(c, "treasureID") != DuboisMap || Map() is not { } t || (long)t["mapPiecesAcquired"] < (long)t["mapPieces"]
                            || (bool)t["treasureClaimed"] || (long)t["zoneID"] != Zone || (long)t["depthDug"] >= (long)t["depth"]) return true;
                        depth = (long)(t["depthDug"] = (long)t["depthDug"] + 1);
                    }
                    Send(new Dictionary<string, object> { ["tdepth"] = new Dictionary<string, object> { [DuboisMap.ToString()] = depth } });
                    return true;
                case "tclaim":
                    // The treasure is Lady Dubois' gold.
                    lock (character)
                    {
                        if (Long(c, "treasureID") != DuboisMap || Map() is not { } t || (long)t["depthDug"] < (long)t["depth"] || (bool)t["treasureClaimed"]) return true;
                        t["treasureClaimed"] = true;
                        character["gold"] = (long)character["gold"] + 100;
                    }
                    Send(new Dictionary<string, object> { ["tclaimed"] = DuboisMap });
                    return true;
            }
            return false;
        }

        /// <summary>Shows the quest giver's conversation step.</summary>
        void Talk(long id)
        {
            convo = id;
            Send(new Dictionary<string, object>
            {
                ["convo"] = new Dictionary<string, object>
                {
                    ["id"] = id, ["script"] = Talks[id].script, ["serverNPCID"] = QuestGiver, ["emotionID"] = 2L,
                    ["followUps"] = Talks[id].followUps.ToDictionary(f => f.ToString(), f => (object)new Dictionary<string, object> { ["choice"] = FollowUps[f].choice, ["closeConvo"] = FollowUps[f].close })
                }
            });
        }

        /// <summary>One more piece of Lady Dubois' map: the first brings the map itself; the last reveals the spot when the hero is in its zone.</summary>
        public void AwardPiece()
        {
            Dictionary<string, object> t, added = null;
            lock (character)
            {
                t = Map();
                if (t == null) ((Dictionary<string, object>)character["treasure"])[DuboisMap.ToString()] = t = added = NewMap();
                else if ((long)t["mapPiecesAcquired"] < (long)t["mapPieces"]) t["mapPiecesAcquired"] = (long)t["mapPiecesAcquired"] + 1;
                else return;
            }
            Update(added != null ? new Dictionary<string, object> { ["treasure"] = added } : new Dictionary<string, object> { ["tpiece"] = DuboisMap });
            if ((long)t["mapPiecesAcquired"] == (long)t["mapPieces"] && (long)t["zoneID"] == Zone)
                Update(new Dictionary<string, object> { ["zt"] = new Dictionary<string, object> { [Zone.ToString()] = t["completeMapZoneTriggerID"] } });
        }
    }
}
