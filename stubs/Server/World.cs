// Stand-in for the game server's world: character records, the zone a character stands in, and the update channel.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Security;

public partial class GameServer
{
    /// <summary>Where a new character starts: Smugglers' Cove.</summary>
    public const long StartZone = 4;

    static readonly string[] SkillPoints = { "spSword", "spShield", "spCloseCombat", "spMarksmanship", "spAlchemy", "spFire", "spWater", "spHealing", "spLightning", "spDarkMagic", "spFortitude", "spEndurance", "spStealth", "spCharisma" };
    static readonly string[] Standings = { "righteous", "nefarious", "action", "order", "adari", "gib", "jemani", "federal", "thomani" };
    static readonly string[] Cooldowns = { "swordSlash", "precisionStrike", "whirl", "bloodRage", "mock", "shieldSmash", "dive", "steelSkinned", "rush", "slice", "knee", "maneuver", "pressAdvantage", "shoot", "hobble", "armorPiercing", "scatterShot", "snipe", "throwVial", "overdose", "contagion", "ganbei", "mutate", "fireball", "engulf", "fireStorm", "phoenix", "hotterThanHot", "gush", "drench", "sirenOfTheSea", "tsunami", "fog", "darkPurpose", "treachery", "temptation", "reclamation", "invasion", "innerSurge", "directIntervention", "streamOfLife", "sacredGround", "willOfTheGods", "fireWhenReady", "itsJustAScratch", "watchHowISoar", "standTogether", "hailToTheKingBaby", "sneak", "disappear", "challenge", "dualThreat", "raidersShot", "thrillingHeroics", "swiftRetribution", "infectedShield", "heatShield", "waterProof", "imInvincible", "shieldOfLight", "revenge", "grapplingHook", "intravenous", "firePit", "sinkhole", "dodgeABullet", "gangrenous", "hitMeAlready", "tranquilizerDart", "variablePayload", "fireTonic", "energyDrink", "healingTonic", "infectedMinions", "drinkIt", "steamBlast", "purgingFlames", "minionsAblaze", "feelTheBurn", "springOfLife", "darkWater", "allWashedUp", "lifeAfterDeath", "theDrIsIn", "badToTheBone" };

    /// <summary>A new character's record: what createcharacter sent, and level 1 everything else.</summary>
    static Dictionary<string, object> NewCharacter(long id, string name, Dictionary<string, object> c)
    {
        var r = new Dictionary<string, object>
        {
            ["inhabitantName"] = name, ["inhabitantID"] = id, ["sex"] = Text(c, "sex") == "f" ? "f" : "m", ["raceId"] = Long(c, "raceid"),
            ["skill"] = Text(c, "skill"), ["skinToneID"] = Long(c, "skinToneID"), ["eyeColorID"] = Long(c, "eyeColorID"),
            ["hairStyleID"] = Long(c, "hairStyleID"), ["hairColorID"] = Long(c, "hairColorID"),
            ["level"] = 1L, ["xp"] = 0L, ["newChar"] = true, ["inCombat"] = false, ["canDualBroadswords"] = false,
            ["maxHp"] = 100.0, ["hp"] = 100.0, ["cooldownReduction"] = 0.0, ["zoneId"] = StartZone, ["x"] = 0.0, ["y"] = 0.0,
            ["hpIncrease"] = 0.0, ["rallyingCryIncrease"] = 0.0, ["physDmgIncrease"] = 0.0, ["magicDmgIncrease"] = 0.0,
            ["blockChance"] = 0.0, ["dodgeChance"] = 0.0, ["damageReduction"] = 0.0,
            ["partyLeader"] = id, ["partyMember0"] = 0L, ["partyMember1"] = 0L, ["partyMember2"] = 0L, ["partyMember3"] = 0L,
            ["inventoryUsed"] = 0L, ["inventorySlots"] = 20L, ["bankUsed"] = 0L, ["bankSlots"] = 20L, ["gold"] = 0L,
            ["partyDict"] = new Dictionary<string, object>(), ["zoneGoals"] = new Dictionary<string, object>(), ["zoneTriggers"] = new Dictionary<string, object>(),
            ["fullInventory"] = new Dictionary<string, object>(), ["quests"] = new Dictionary<string, object> { [BottleQuest.ToString()] = NewQuest(BottleQuest) }, ["treasure"] = new Dictionary<string, object>(),
        };
        foreach (string k in SkillPoints.Concat(Standings)) r[k] = 0L;
        for (int i = 1; i <= 6; i++) r["sb" + i + "SpellId"] = 0L;
        foreach (string k in Cooldowns) r[k + "Cooldown"] = 0.0;
        Outfit(r);
        return r;
    }

    public partial class Session
    {
        public BinaryWriter updates;
        readonly object updateLock = new object();

        /// <summary>Sends one message on the update channel, length-prefixed.</summary>
        public void Update(Dictionary<string, object> message)
        {
            if (updates == null) return;
            lock (updateLock) { updates.Write(MiniJSON.Json.Serialize(message)); updates.Flush(); }
        }

        /// <summary>True once the client has asked for updates ("su").</summary>
        public bool updating;
        public long Id => (long)character["inhabitantID"];
        public bool Alive { get { lock (character) return (double)character["hp"] > 0; } }
        public long Zone => (long)character["zoneId"];

        /// <summary>The in-world commands; false ends the connection.</summary>
        bool World(string command, Dictionary<string, object> c)
        {
            if (character == null && command != "setupplayer") return true;
            switch (command)
            {
                case "gc":
                    var record = new Dictionary<string, object>(character);
                    record["zoneName"] = ZoneNames.TryGetValue(SceneZone(Zone), out string zoneName) ? zoneName : "";
                    record["zoneDescription"] = "";
                    record["zoneTriggers"] = TriggersHere();
                    Send(record);
                    break;
                case "gin":
                    var npcs = new Dictionary<string, object>();
                    foreach (Npc npc in game.NpcsIn(Zone)) { Forget("n" + npc.id); npcs[npc.id.ToString()] = Changes("n" + npc.id, npc.State()); }
                    Send(new Dictionary<string, object> { ["inpcs"] = npcs });
                    break;
                case "su":
                    // The hero's state came with gc: "s" tells only what changes from here on.
                    Changes("s", HeroState());
                    updating = true; Arrived(); Moved(); break;
                case "zl": break;
                case "respawn":
                    // Every respawn point of the stand-in is the start of the home zone.
                    lock (character) character["hp"] = character["maxHp"];
                    game.ChangeZone(this, StartZone, 0.0, 0.0);
                    break;
                case "setupplayer":
                    long id = Long(c, "characterId");
                    if (game.owners.TryGetValue(id, out UserAccount owner) && owner == account)
                    {
                        character = game.characters[id];
                        account.lastCharacterID = id;
                    }
                    Send(new Dictionary<string, object> { ["setup"] = character != null });
                    break;
                default:
                    if (!Items(command, c) && !Quests(command, c) && !Travel(command, c) && !Skills(command, c) && !Party(command, c) && !Instances(command, c)) Console.WriteLine("Game server: no command " + command);
                    break;
            }
            return true;
        }

        /// <summary>What this client last heard of each thing it knows, so that it hears only what changed.</summary>
        readonly Dictionary<string, Dictionary<string, object>> known = new Dictionary<string, Dictionary<string, object>>();

        /// <summary>The keys of an entity's state that changed since this client last heard of it; all of them for one it doesn't know.</summary>
        public Dictionary<string, object> Changes(string key, Dictionary<string, object> state)
        {
            lock (known)
            {
                known.TryGetValue(key, out var last);
                known[key] = state;
                if (last == null) return state;
                var changed = state.Where(p => !last.TryGetValue(p.Key, out object v) || !Equals(v, p.Value)).ToDictionary(p => p.Key, p => p.Value);
                // The client reads "y" together with "x": a position goes as a pair.
                if (changed.ContainsKey("x") || changed.ContainsKey("y")) { changed["x"] = state["x"]; changed["y"] = state["y"]; }
                return changed;
            }
        }

        public void Forget(string key) { lock (known) known.Remove(key); }

        /// <summary>Takes one message from the client's update channel: "u" moves the hero; "p"/"e" ask for a player's or NPC's whole record again.</summary>
        public void Updated(Dictionary<string, object> u)
        {
            switch (Text(u, "command"))
            {
                case "p": Forget("p" + Long(u, "playerID")); return;
                case "e": Forget("n" + Long(u, "inhabitantID")); return;
                case "u": break;
                default: game.Act(this, u); return;
            }
            lock (character)
            {
                // A move sent from the zone the hero has just left is late: it no longer places the hero.
                if (u.TryGetValue("z", out object z) && Convert.ToInt64(z) != Zone) return;
                if (u.TryGetValue("x", out object x)) character["x"] = Convert.ToDouble(x);
                if (u.TryGetValue("y", out object y)) character["y"] = Convert.ToDouble(y);
                if (u.TryGetValue("f", out object f)) character["f"] = Convert.ToInt64(f);
            }
            Moved();
        }

        /// <summary>What other players see of this hero ("p").</summary>
        public Dictionary<string, object> PlayerState()
        {
            lock (character)
                return new Dictionary<string, object>
                {
                    ["n"] = character["inhabitantName"], ["r"] = character["raceId"], ["s"] = character["sex"], ["z"] = Zone,
                    ["x"] = character["x"], ["y"] = character["y"], ["f"] = character.TryGetValue("f", out object f) ? f : 0L, ["l"] = character["level"],
                    ["mh"] = character["maxHp"], ["h"] = character["hp"], ["a"] = (double)character["hp"] > 0, ["stid"] = character["skinToneID"],
                    ["ecid"] = character["eyeColorID"], ["hsid"] = character["hairStyleID"], ["hcid"] = character["hairColorID"]
                };
        }

        /// <summary>What the hero's own client reads of it ("s").</summary>
        public Dictionary<string, object> HeroState()
        {
            lock (character)
            {
                var state = new Dictionary<string, object>
                {
                    ["n"] = character["inhabitantName"], ["l"] = character["level"], ["mh"] = character["maxHp"], ["h"] = character["hp"],
                    ["a"] = (double)character["hp"] > 0, ["xp"] = character["xp"], ["gold"] = character["gold"],
                    ["hpIncrease"] = character["hpIncrease"], ["cooldownReduction"] = character["cooldownReduction"],
                    ["blockChance"] = character["blockChance"], ["dodgeChance"] = character["dodgeChance"]
                };
                // The skill points, beside what they give above.
                foreach (string k in SkillPoints) state[k] = character[k];
                return state;
            }
        }

        /// <summary>The other players of this zone no longer see this hero.</summary>
        public void LeaveZone(string why)
        {
            foreach (Session other in game.InWorld().Where(o => o != this && o.Zone == Zone)) { other.Update(new Dictionary<string, object> { [why] = Id }); other.Forget("p" + Id); }
        }

        void LeftWorld()
        {
            if (character == null) return;
            LeaveZone("lp");
            character = null;
        }
    }

    /// <summary>Moves a hero to a zone: the zone's players lose sight of it, and its client hears "zc" on the secure channel and loads the zone.</summary>
    void ChangeZone(Session s, long zone, double x, double y)
    {
        s.LeaveZone("zl");
        s.updating = false;
        // The client builds the new zone's players anew.
        lock (sessions) foreach (Session o in sessions.Where(o => o.character != null)) s.Forget("p" + o.Id);
        lock (s.character) { s.character["zoneId"] = zone; s.character["x"] = x; s.character["y"] = y; }
        s.Send(new Dictionary<string, object> { ["zc"] = new Dictionary<string, object> { ["s"] = true, ["zi"] = SceneZone(zone), ["x"] = x, ["y"] = y } });
    }

    static readonly Dictionary<long, string> ZoneNames = new Dictionary<long, string>
    {
        [1] = "Test", [2] = "Adari Home", [3] = "Sand Dungeon", [4] = "Smugglers' Cove", [5] = "Windward Bound", [6] = "Smugglers' Cove Cave",
        [9] = "Capital City Docks", [10] = "Always Found Shop", [11] = "Carl's Place", [12] = "Smugglers' Cove Coast"
    };

    List<Session> InWorld() { lock (sessions) return sessions.Where(s => s.character != null && s.updating).ToList(); }

    /// <summary>Every tenth of a second each client in the world hears of its hero, the players in its zone, and the zone's NPCs.</summary>
    void Tick()
    {
        List<Session> world = InWorld();
        Npc[] all;
        lock (npcs) all = npcs.ToArray();
        foreach (Npc npc in all) { npc.Move(); Aim(npc); Fight(npc); }
        foreach (Session s in world)
        {
            try
            {
                var players = new Dictionary<string, object>();
                foreach (Session other in world.Where(o => o != s && o.Zone == s.Zone))
                    if (s.Changes("p" + other.Id, other.PlayerState()) is var p && p.Count > 0) players[other.Id.ToString()] = p;
                var inZone = new Dictionary<string, object>();
                foreach (Npc npc in NpcsIn(s.Zone))
                    if (s.Changes("n" + npc.id, npc.State()) is var n && n.Count > 0) inZone[npc.id.ToString()] = n;
                if (s.Changes("s", s.HeroState()) is var hero && hero.Count > 0) s.Update(new Dictionary<string, object> { ["s"] = hero });
                if (players.Count > 0) s.Update(new Dictionary<string, object> { ["p"] = players });
                if (inZone.Count > 0) s.Update(new Dictionary<string, object> { ["n"] = inZone });
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            // The client left the world during the tick: its record is gone.
            catch (Exception e) when (e is NullReferenceException || e is ArgumentNullException) { }
        }
    }

    /// <summary>One of the world's NPCs: the smallest set that lets each job run.</summary>
    public class Npc
    {
        public long id, type, zone;
        public string name;
        public double x0, y0, x, y, hp = 100.0, maxHp = 100.0;
        public bool enemy, alive = true;
        public int level = 1;
        /// <summary>The chance that a spell misses it.</summary>
        public double dodgeChance;
        /// <summary>The hero it fights back, and when it last struck; its spell, a claw but for the cannon's blast.</summary>
        public Session foe;
        public long attack = Claw;
        public DateTime lastStrike, diedAt;

        /// <summary>Enemies pace to and fro beside where they stand.</summary>
        public void Move() { if (enemy && alive) x = x0 + Math.Round(Math.Sin(DateTime.UtcNow.Ticks / 1e7), 2); }

        public Dictionary<string, object> State() => new Dictionary<string, object>
        {
            ["t"] = type, ["x"] = x, ["y"] = y, ["spd"] = 1.0, ["srid"] = id, ["n"] = name, ["l"] = (long)level,
            ["mh"] = maxHp, ["h"] = hp, ["a"] = alive, ["f"] = 0L
        };
    }

    readonly List<Npc> npcs = new List<Npc>();
    public IEnumerable<Npc> NpcsIn(long zone) { lock (npcs) return npcs.Where(n => n.zone == zone).ToList(); }

    /// <summary>Each zone holds a friendly townsman and an enemy rogue pirate.</summary>
    void PopulateWorld()
    {
        long id = 1000;
        foreach (long zone in ZoneNames.Keys)
        {
            npcs.Add(new Npc { id = ++id, zone = zone, type = 1, name = "Townsman", x0 = 2.0, y0 = 0.0 });
            npcs.Add(new Npc { id = ++id, zone = zone, type = 15, name = "Rogue Pirate", enemy = true, x0 = 6.0, y0 = 2.0 });
        }
        PopulateItems();
        PopulateQuests();
        PopulateTravel();
        PopulateWindward();
        foreach (Npc n in npcs) { n.x = n.x0; n.y = n.y0; }
    }

    /// <summary>The update channel: the client authenticates with its character and token, then both sides send length-prefixed strings.</summary>
    void Updates(SslStream stream)
    {
        var reader = new BinaryReader(stream);
        var auth = MiniJSON.Json.Deserialize(reader.ReadString()) as Dictionary<string, object> ?? new Dictionary<string, object>();
        Session session;
        lock (sessions) session = sessions.FirstOrDefault(s => s.updateToken != null && s.updateToken == Text(auth, "updateToken")
            && s.character != null && (long)s.character["inhabitantID"] == Long(auth, "characterID"));
        var writer = new BinaryWriter(stream);
        writer.Write(session != null ? "True" : "False");
        writer.Flush();
        if (session == null) return;
        session.updates = writer;
        while (true)
            if (MiniJSON.Json.Deserialize(reader.ReadString()) is Dictionary<string, object> u) session.Updated(u);
    }
}
