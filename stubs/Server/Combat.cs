// Stand-in for the game server's combat: it decides what a cast does, keeps hit points, and tells the clients in the zone.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

public partial class GameServer
{
    /// <summary>What any offensive spell takes off an enemy; an enemy's claw takes this off a hero.</summary>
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

    void Hit(Npc npc, long spell, Session caster)
    {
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
        // The dead rise again after a while, whole.
        Task.Delay(TimeSpan.FromSeconds(30)).ContinueWith(_ => { lock (npc) { npc.hp = npc.maxHp; npc.alive = true; npc.foe = null; } });
    }

    void Tell(long zone, Dictionary<string, object> message)
    {
        foreach (Session s in InWorld().Where(s => s.Zone == zone)) s.Update(message);
    }

    /// <summary>An enemy that was struck claws back at its foe every two seconds while the foe stands within three metres.</summary>
    void Fight(Npc npc)
    {
        Session foe = npc.foe;
        if (!npc.alive || foe == null || foe.character == null || foe.Zone != npc.zone || (DateTime.UtcNow - npc.lastStrike).TotalSeconds < 2) return;
        double dx, dy;
        lock (foe.character) { dx = (double)foe.character["x"] - npc.x; dy = (double)foe.character["y"] - npc.y; }
        if (Math.Sqrt(dx * dx + dy * dy) > 3 || !foe.Alive) return;
        npc.lastStrike = DateTime.UtcNow;
        Tell(npc.zone, new Dictionary<string, object> { ["sc"] = new Dictionary<string, object> { ["st"] = "n", ["sid"] = npc.id, ["spt"] = Claw, ["tt"] = "p", ["tid"] = foe.Id, ["d"] = 1.0, ["ar"] = 1.0 } });
        lock (foe.character) foe.character["hp"] = Math.Max(0.0, (double)foe.character["hp"] - ClawDamage);
        Tell(npc.zone, new Dictionary<string, object> { ["sh"] = new Dictionary<string, object> { ["spt"] = Claw, ["tt"] = "p", ["tid"] = foe.Id, ["a"] = ClawDamage } });
        if (!foe.Alive) npc.foe = null;
    }
}
