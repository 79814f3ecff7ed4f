// Stand-in for the game server's combat: it decides what a cast does, keeps hit points, and tells the clients in the zone.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

public partial class GameServer
{
    /// <summary>What any offensive spell takes off an enemy; an enemy's claw (or the cannon's blast) takes this off a hero.</summary>
    public const double SpellDamage = 25.0, ClawDamage = 10.0;
    const long Claw = 10001;

    /// <summary>A client's update-channel message other than a move: "sc" casts a spell.</summary>
    void Act(Session caster, Dictionary<string, object> u)
    {
        if (Text(u, "command") != "sc") return;
        long spell = Long(u, "spellTypeId"), targetId = Long(u, "targetId");
        string targetType = Text(u, "targetType");
        var shown = new Dictionary<string, object>
        {
            ["st"] = "p", ["sid"] = caster.Id, ["spt"] = spell, ["tt"] = targetType, ["tid"] = targetId,
            ["x"] = Convert.ToDouble(u.GetValueOrDefault("castToX", 0.0)), ["y"] = Convert.ToDouble(u.GetValueOrDefault("castToY", 0.0)),
            ["d"] = 3.0, ["ar"] = 2.0, ["spid"] = Long(u, "spellId")
        };
        foreach (Session s in InWorld().Where(s => s != caster && s.Zone == caster.Zone)) s.Update(new Dictionary<string, object> { ["sc"] = shown });
        Npc npc = targetType == "n" ? NpcsIn(caster.Zone).FirstOrDefault(n => n.id == targetId && n.enemy && n.alive) : null;
        if (npc != null) Hit(npc, spell, caster);
    }

    /// <summary>A spell on an enemy: it dodges by its chance, else loses hit points and may die. Either way it turns on the caster.</summary>
    void Hit(Npc npc, long spell, Session caster)
    {
        if (Random.Shared.NextDouble() < npc.dodgeChance)
        {
            lock (npc) npc.foe = caster;
            Tell(npc.zone, FlyAway(3, npc.id, "Dodged", false));
            return;
        }
        bool died;
        lock (npc)
        {
            npc.hp = Math.Max(0.0, npc.hp - SpellDamage);
            died = npc.hp <= 0 && npc.alive;
            if (died) npc.alive = false;
            npc.foe = caster;
        }
        Tell(npc.zone, new Dictionary<string, object> { ["sh"] = new Dictionary<string, object> { ["spt"] = spell, ["tt"] = "n", ["tid"] = npc.id, ["a"] = SpellDamage } });
        if (!died) return;
        Tell(npc.zone, new Dictionary<string, object> { ["dn"] = npc.id });
        caster.Update(new Dictionary<string, object> { ["m"] = new Dictionary<string, object> { ["t"] = 3L, ["st"] = 1L, ["ti"] = "Victory", ["m"] = "You defeated " + npc.name } });
        caster.Killed(npc);
        // The dead rise again after a while, whole: this death's rising, unless it rose another way since.
        DateTime death = npc.diedAt = DateTime.UtcNow;
        Task.Delay(TimeSpan.FromSeconds(30)).ContinueWith(_ => { lock (npc) if (!npc.alive && npc.diedAt == death) { npc.hp = npc.maxHp; npc.alive = true; npc.foe = null; } });
    }

    /// <summary>A server message ("m") of type 2: a text that flies up over a hero or player (1) or an enemy (3); a block also sounds.</summary>
    static Dictionary<string, object> FlyAway(long inhabitantType, long id, string text, bool block) => new Dictionary<string, object>
    {
        ["m"] = new Dictionary<string, object> { ["t"] = 2L, ["m"] = text, ["inht"] = inhabitantType, ["inhid"] = id, ["bl"] = block }
    };

    void Tell(long zone, Dictionary<string, object> message)
    {
        foreach (Session s in InWorld().Where(s => s.Zone == zone)) s.Update(message);
    }

    /// <summary>An enemy that was struck claws back at its foe every two seconds while the foe stands within three metres; the foe dodges or blocks by its chances.</summary>
    void Fight(Npc npc)
    {
        Session foe = npc.foe;
        if (!npc.alive || foe == null || foe.character == null || foe.Zone != npc.zone || (DateTime.UtcNow - npc.lastStrike).TotalSeconds < 2) return;
        if (foe.From(npc.x, npc.y) > 3 || !foe.Alive) return;
        npc.lastStrike = DateTime.UtcNow;
        double x, y;
        lock (foe.character) { x = (double)foe.character["x"]; y = (double)foe.character["y"]; }
        // A blast lands where the foe stands.
        Tell(npc.zone, new Dictionary<string, object> { ["sc"] = new Dictionary<string, object> { ["st"] = "n", ["sid"] = npc.id, ["spt"] = npc.attack, ["tt"] = "p", ["tid"] = foe.Id, ["x"] = x, ["y"] = y, ["d"] = 1.0, ["ar"] = 1.0 } });
        double dodge, block;
        lock (foe.character) { dodge = (double)foe.character["dodgeChance"]; block = (double)foe.character["blockChance"]; }
        string avoided = Random.Shared.NextDouble() < dodge ? "Dodged" : Random.Shared.NextDouble() < block ? "Blocked" : null;
        if (avoided != null)
        {
            Tell(npc.zone, FlyAway(1, foe.Id, avoided, avoided == "Blocked"));
            return;
        }
        lock (foe.character) foe.character["hp"] = Math.Max(0.0, (double)foe.character["hp"] - ClawDamage);
        Tell(npc.zone, new Dictionary<string, object> { ["sh"] = new Dictionary<string, object> { ["spt"] = npc.attack, ["tt"] = "p", ["tid"] = foe.Id, ["a"] = ClawDamage } });
        if (foe.Alive) return;
        npc.foe = null;
        foe.Update(new Dictionary<string, object> { ["m"] = new Dictionary<string, object> { ["t"] = 1L, ["m"] = "You were slain by " + npc.name } });
    }
}
