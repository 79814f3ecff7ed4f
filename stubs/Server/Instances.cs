// Stand-in for the game server's instances: each leader's three sessions at an instance's entrance, each a copy of the instanced zone with its own enemy and goals.
using System;
using System.Collections.Generic;
using System.Linq;

public partial class GameServer
{
    /// <summary>A copy of an instanced zone: one of its leader's three sessions at that entrance.</summary>
    class Instance
    {
        public long id, transport, leader, session, difficulty;
        public DateTime expires;
        public Dictionary<string, object> goals;
    }

    readonly Dictionary<long, Instance> instances = new Dictionary<long, Instance>();
    /// <summary>Where each hero inside a copy came in: the entrance's zone and the spot it stood on.</summary>
    readonly Dictionary<long, (long zone, double x, double y)> entrances = new Dictionary<long, (long zone, double x, double y)>();
    long lastInstance;

    /// <summary>The zone whose scene shows a zone: a copy's id is its instanced zone's id times 10000 plus its number (Sand Dungeon's first is 30001).</summary>
    static long SceneZone(long zone) => zone > 10000 ? zone / 10000 : zone;

    /// <summary>The copy a hero stands in, if it is one of that entrance's.</summary>
    Instance InstanceOf(long character, long transport)
    {
        lock (instances) return instances.TryGetValue((long)characters[character]["zoneId"], out Instance i) && i.transport == transport ? i : null;
    }

    /// <summary>A new session in one of the leader's slots, in place of the one it held: a copy whose enemy is as hardy as the difficulty asks, and the goal to defeat it.</summary>
    Instance NewInstance(long leader, long transport, long session, long difficulty)
    {
        long zone = transports[transport].toZone;
        var i = new Instance
        {
            transport = transport, leader = leader, session = session, difficulty = difficulty, expires = DateTime.Now.AddHours(4),
            goals = new Dictionary<string, object> { ["1"] = new Dictionary<string, object> { ["n"] = "Clear the " + ZoneNames[zone], ["d"] = "Defeat the Rogue Pirate.", ["c"] = false } }
        };
        lock (instances)
        {
            i.id = zone * 10000 + ++lastInstance;
            foreach (Instance old in instances.Values.Where(o => o.leader == leader && o.transport == transport && o.session == session).ToList())
            {
                instances.Remove(old.id);
                lock (npcs) npcs.RemoveAll(n => n.zone == old.id);
            }
            instances[i.id] = i;
        }
        double hp = 100.0 * difficulty;
        lock (npcs) npcs.Add(new Npc { id = npcs.Max(n => n.id) + 1, zone = i.id, type = 15, name = "Rogue Pirate", enemy = true, x0 = 6.0, y0 = 2.0, x = 6.0, y = 2.0, hp = hp, maxHp = hp });
        return i;
    }

    public partial class Session
    {
        /// <summary>Into a copy: the entrance is kept for the way out, and the copy's goals are the zone's.</summary>
        void Enter(Instance i)
        {
            double x, y;
            lock (character) { x = (double)character["x"]; y = (double)character["y"]; character["zoneGoals"] = i.goals; }
            lock (game.instances) game.entrances[Id] = (Zone, x, y);
            Transport t = game.transports[i.transport];
            game.ChangeZone(this, i.id, t.x, t.y);
        }

        /// <summary>Out of a copy, back where the hero came in.</summary>
        void LeaveInstance()
        {
            (long zone, double x, double y) e = default;
            bool inside;
            lock (game.instances) inside = Zone > 10000 && game.entrances.Remove(Id, out e);
            if (!inside) { Refuse(); return; }
            lock (character) character["zoneGoals"] = new Dictionary<string, object>();
            game.ChangeZone(this, e.zone, e.x, e.y);
        }

        /// <summary>gis, ei, cpli, xi and xip.</summary>
        bool Instances(string command, Dictionary<string, object> c)
        {
            long transport = Long(c, "transportId");
            switch (command)
            {
                case "gis":
                    var sessions = new Dictionary<string, object>();
                    lock (game.instances)
                        foreach (Instance i in game.instances.Values.Where(i => i.leader == Id && i.transport == transport && i.expires > DateTime.Now))
                            sessions[i.id.ToString()] = new Dictionary<string, object> { ["s"] = i.session, ["i"] = SceneZone(i.id), ["e"] = i.expires.ToString("s"), ["d"] = i.difficulty };
                    Update(new Dictionary<string, object> { ["isessions"] = sessions });
                    return true;
                case "ei":
                    // At the entrance only: the leader (or a hero alone) starts or continues one of its sessions, a member follows its leader in.
                    Instance into = null;
                    if (game.transports.TryGetValue(transport, out Transport t) && t.instance && t.zone == Zone && (long)character["level"] >= t.level)
                        switch (Long(c, "type"))
                        {
                            case 0:
                                long session = Long(c, "session"), difficulty = Long(c, "difficulty");
                                if (Leader == Id && session >= 1 && session <= 3 && difficulty >= 1 && difficulty <= 3) into = game.NewInstance(Id, transport, session, difficulty);
                                break;
                            case 1:
                                lock (game.instances)
                                    if (Leader == Id && game.instances.TryGetValue(Long(c, "continueZone"), out Instance i) && i.leader == Id && i.transport == transport && i.expires > DateTime.Now) into = i;
                                break;
                            case 2:
                                if (Leader != Id) into = game.InstanceOf(Leader, transport);
                                break;
                        }
                    if (into != null) Enter(into);
                    else Refuse();
                    return true;
                case "cpli":
                    if (Leader != Id && game.InstanceOf(Leader, transport) is Instance inside)
                        Update(new Dictionary<string, object> { ["lii"] = new Dictionary<string, object> { ["z"] = inside.id, ["t"] = transport } });
                    return true;
                case "xi": LeaveInstance(); return true;
                case "xip":
                    // The leader takes out each of its party that stands in the same copy.
                    if (Leader != Id || Zone <= 10000) Refuse();
                    else foreach (Session s in game.InWorld().Where(s => s != this && s.Zone == Zone && s.Leader == Id).Append(this)) s.LeaveInstance();
                    return true;
                default: return false;
            }
        }
    }
}
