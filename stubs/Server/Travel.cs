// Stand-in for the game server's transports between zones and the zones' triggers.
using System;
using System.Collections.Generic;
using System.Linq;

public partial class GameServer
{
    /// <summary>The zone trigger that shows a new character its race's intro.</summary>
    const long IntroTrigger = 1;

    /// <summary>A transport: the zone it stands in, where it lands a hero, the level it asks of one, and whether it is an instance's entrance.</summary>
    class Transport { public long zone, toZone, level = 1; public double x, y; public bool instance; }

    readonly Dictionary<long, Transport> transports = new Dictionary<long, Transport>();

    /// <summary>The transports the zones hold (the ids their TransportUITriggers carry); this part adds no NPCs.</summary>
    void PopulateTravel()
    {
        transports[1] = new Transport { zone = StartZone, toZone = 12, x = 0.5, y = 1.0 };
        transports[2] = new Transport { zone = 12, toZone = StartZone, x = -0.5, y = -1.0 };
        // The quick trip home is for seasoned heroes only.
        transports[3] = new Transport { zone = StartZone, toZone = 2, x = 0.0, y = 0.0, level = 5 };
        transports[4] = new Transport { zone = 12, toZone = 5, x = 0.0, y = 0.0 };
        // The Sand Dungeon's entrance: each leader enters a copy of its own ("ei"), not the dungeon itself.
        transports[5] = new Transport { zone = StartZone, toZone = 3, x = 0.0, y = 0.0, instance = true };
    }

    /// <summary>A zone trigger the character has reached: kept in its record and told to its client when it stands in that zone; false if it was reached before.</summary>
    public bool ZoneTrigger(long characterId, long zone, long trigger)
    {
        var c = characters[characterId];
        lock (c)
        {
            var reached = (Dictionary<string, object>)c["zoneTriggers"];
            if (reached.ContainsKey(zone + "." + trigger)) return false;
            reached[zone + "." + trigger] = trigger;
        }
        foreach (Session s in InWorld().Where(s => s.character == c && s.Zone == zone))
            s.Update(new Dictionary<string, object> { ["zt"] = new Dictionary<string, object> { [zone.ToString()] = trigger } });
        return true;
    }

    public partial class Session
    {
        /// <summary>The triggers reached in the zone the hero stands in: what "gc" has the client replay.</summary>
        Dictionary<string, object> TriggersHere()
        {
            lock (character) return ((Dictionary<string, object>)character["zoneTriggers"]).Where(p => p.Key.StartsWith(Zone + ".")).ToDictionary(p => p.Key, p => p.Value);
        }

        /// <summary>What a zone does for a hero that has just come in ("su"): a new character is shown its race's intro, once.</summary>
        void Arrived()
        {
            lock (character)
            {
                if (!(bool)character["newChar"]) return;
                character["newChar"] = false;
            }
            Update(new Dictionary<string, object> { ["zt"] = new Dictionary<string, object> { [Zone.ToString()] = IntroTrigger } });
        }

        /// <summary>A refused transport: told on the update channel, since the client's secure reader stops at any "zc" it reads.</summary>
        void Refuse() => Update(new Dictionary<string, object> { ["zc"] = new Dictionary<string, object> { ["s"] = false } });

        /// <summary>Answers this part's commands; false for a command that is not its own.</summary>
        bool Travel(string command, Dictionary<string, object> c)
        {
            switch (command)
            {
                case "tc":
                    // Taken only in the zone the transport stands in, by a hero of its level; an instance's entrance takes "ei".
                    if (game.transports.TryGetValue(Long(c, "transportId"), out Transport t) && !t.instance && t.zone == Zone && (long)character["level"] >= t.level)
                        game.ChangeZone(this, t.toZone, t.x, t.y);
                    else Refuse();
                    return true;
                case "develtransport":
                    // Any zone that has a scene, at its start.
                    long zone = Long(c, "zoneID");
                    if (ZoneNames.ContainsKey(zone)) game.ChangeZone(this, zone, 0.0, 0.0);
                    else Refuse();
                    return true;
                case "zt":
                    game.ZoneTrigger(Id, Long(c, "zoneID"), Long(c, "triggerID"));
                    return true;
                default: return false;
            }
        }
    }
}
