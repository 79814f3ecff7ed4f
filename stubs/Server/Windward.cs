// Stand-in for the game server's Windward Bound (zone 5): the pirates' attack on Glenda, told by the zone's triggers (WindwardBound.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

public partial class GameServer
{
    /// <summary>The zone, its triggers (phase 2 begins the attack; 6 and 7 hold and release the hero while the pirates talk), and the cannon's spell.</summary>
    const long Windward = 5, Phase2 = 2, EnterPirateShip = 6, ExitPirateShip = 7, CannonBlast = 10003;

    /// <summary>Where the pirates' ship takes a hero aboard.</summary>
    static readonly (double x, double y) PirateDeck = (4.0, 2.0);

    /// <summary>Spots that name a zone trigger, once, when a hero comes to them: on the coast, where the bottle's writer waits (the way on to Windward Bound opens); in Windward Bound, Glenda's spyglass as the example's scene holds it (the attack begins).</summary>
    static readonly (long zone, double x, double y, long trigger)[] Spots = { (12, 10.0, 2.0, 2), (Windward, 0.0, 2.0, Phase2) };

    /// <summary>The pirates' cannon, on their second ship beside Glenda: it stands still, and nothing harms it.</summary>
    void PopulateWindward() => npcs.Add(new Npc { id = 2501, zone = Windward, type = 28, name = "Pirate Cannon", x0 = -2.0, y0 = 3.0, attack = CannonBlast });

    /// <summary>Once the attack has begun for a hero of the zone, the cannon fires on the nearest one.</summary>
    void Aim(Npc npc)
    {
        if (npc.attack != CannonBlast) return;
        npc.foe = InWorld().Where(s => s.Zone == npc.zone && s.Reached(npc.zone, Phase2) && s.Alive).OrderBy(s => s.From(npc.x, npc.y)).FirstOrDefault();
    }

    public partial class Session
    {
        /// <summary>Whether the hero stood on the pirates' deck at its last move.</summary>
        bool onDeck;

        public bool Reached(long zone, long trigger) { lock (character) return ((Dictionary<string, object>)character["zoneTriggers"]).ContainsKey(zone + "." + trigger); }

        public double From(double x, double y) { lock (character) return Math.Sqrt(Math.Pow((double)character["x"] - x, 2) + Math.Pow((double)character["y"] - y, 2)); }

        /// <summary>What the hero's moves set off once it is in the world ("su"): the spots' triggers, and each step onto the pirates' deck has them talk it over.</summary>
        void Moved()
        {
            if (!updating) return;
            foreach (var spot in Spots.Where(p => p.zone == Zone && From(p.x, p.y) < 1.5)) game.ZoneTrigger(Id, spot.zone, spot.trigger);
            bool deck = Zone == Windward && From(PirateDeck.x, PirateDeck.y) < 1;
            if (deck && !onDeck) Parley();
            onDeck = deck;
        }

        /// <summary>The hero is held while a rogue pirate says his lines, a second and a half apart, then let go.</summary>
        void Parley()
        {
            long grab = (string)character["sex"] == "f" ? 8 : 7;
            Npc pirate = game.NpcsIn(Windward).FirstOrDefault(n => n.type == 15);
            Task.Run(async () =>
            {
                try
                {
                    Update(new Dictionary<string, object> { ["zt"] = new Dictionary<string, object> { [Windward.ToString()] = EnterPirateShip } });
                    foreach (long phrase in new[] { 3, 4, 5, grab })
                    {
                        await Task.Delay(1500);
                        game.Tell(Windward, new Dictionary<string, object> { ["nspeak"] = new Dictionary<string, object> { ["inhabitantID"] = pirate.id, ["phraseID"] = phrase } });
                    }
                    await Task.Delay(1500);
                    Update(new Dictionary<string, object> { ["zt"] = new Dictionary<string, object> { [Windward.ToString()] = ExitPirateShip } });
                }
                // The client left meanwhile.
                catch (Exception e) when (e is IOException or ObjectDisposedException) { }
            });
        }
    }
}
