// Stand-in for the game server's parties and player search: a party is its leader and up to four members, kept in their characters' records.
using System;
using System.Collections.Generic;
using System.Linq;

public partial class GameServer
{
    /// <summary>The ids of a party's members, leader aside, from the leader's record.</summary>
    List<long> MembersOf(long leader)
    {
        var r = characters[leader];
        lock (r) return Enumerable.Range(0, 4).Select(i => (long)r["partyMember" + i]).Where(id => id > 0).ToList();
    }

    /// <summary>Writes a party into its leader's and members' records and tells each of them who is in it ("up").</summary>
    void SetParty(long leader, List<long> members)
    {
        foreach (long id in members.Append(leader))
        {
            var r = characters[id];
            lock (r)
            {
                r["partyLeader"] = leader;
                for (int i = 0; i < 4; i++) r["partyMember" + i] = i < members.Count ? members[i] : 0L;
            }
        }
        var up = new Dictionary<string, object> { ["pl"] = leader };
        for (int i = 0; i < members.Count; i++) up["pm" + i] = members[i];
        foreach (Session s in InWorld().Where(s => s.Id == leader || members.Contains(s.Id))) s.Update(new Dictionary<string, object> { ["up"] = up });
    }

    /// <summary>One who leaves a party is a party of one again; a party left with no members is over.</summary>
    void LeaveParty(long id)
    {
        long leader = (long)characters[id]["partyLeader"];
        if (leader == id && MembersOf(id).Count == 0) return;
        List<long> rest = MembersOf(leader).Append(leader).Where(m => m != id).ToList();
        SetParty(id, new List<long>());
        if (rest.Count > 0) SetParty(leader == id ? rest[0] : leader, rest.Where(m => m != (leader == id ? rest[0] : leader)).ToList());
    }

    public partial class Session
    {
        long Leader => (long)character["partyLeader"];

        /// <summary>ps, pti, pta, prm, pcl and lp.</summary>
        bool Party(string command, Dictionary<string, object> c)
        {
            switch (command)
            {
                case "ps":
                    string search = Text(c, "s");
                    var found = new Dictionary<string, object>();
                    foreach (Session s in game.InWorld().Where(s => s != this && ((string)s.character["inhabitantName"]).Contains(search, StringComparison.OrdinalIgnoreCase)))
                        found[s.Id.ToString()] = new Dictionary<string, object> { ["n"] = s.character["inhabitantName"], ["l"] = s.character["level"] };
                    Update(new Dictionary<string, object> { ["psr"] = found });
                    return true;
                case "pti":
                    Session invited = game.InWorld().FirstOrDefault(s => s.Id == Long(c, "id"));
                    if (Leader == Id && game.MembersOf(Id).Count < 4 && invited != null && invited.Leader == invited.Id)
                        invited.Update(new Dictionary<string, object> { ["pi"] = new Dictionary<string, object> { [(string)character["inhabitantName"]] = Id } });
                    return true;
                case "pta":
                    long party = Long(c, "partyId");
                    if (c.TryGetValue("accepted", out object yes) && yes is true && game.characters.ContainsKey(party) && (long)game.characters[party]["partyLeader"] == party && game.MembersOf(party).Count < 4)
                    {
                        game.LeaveParty(Id);
                        game.SetParty(party, game.MembersOf(party).Append(Id).ToList());
                    }
                    return true;
                case "prm":
                    if (Leader == Id && game.MembersOf(Id).Contains(Long(c, "removeId"))) game.LeaveParty(Long(c, "removeId"));
                    return true;
                case "pcl":
                    long next = Long(c, "id");
                    if (Leader == Id && game.MembersOf(Id).Contains(next)) game.SetParty(next, game.MembersOf(Id).Where(m => m != next).Append(Id).ToList());
                    return true;
                case "lp": game.LeaveParty(Id); return true;
            }
            return false;
        }
    }
}
