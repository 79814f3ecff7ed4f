// Stand-in for the game server's skill points, the spell bar and the developer tools.
using System;
using System.Collections.Generic;
using System.Linq;

public partial class GameServer
{
    /// <summary>A hero's hit points before fortitude adds its share.</summary>
    const double BaseHp = 100.0;

    public partial class Session
    {
        /// <summary>The points a hero of its level may spend: 6 at level 1 and 2 more each level.</summary>
        long MaxSkillPoints => 6 + ((long)character["level"] - 1) * 2;

        /// <summary>What the points give, at the rates the skill points panel shows: fortitude 1% hit points, endurance 1.25% cooldown reduction, stealth 0.5% dodge, shield 1% block.</summary>
        void Derive()
        {
            character["hpIncrease"] = (long)character["spFortitude"] / 100.0;
            character["maxHp"] = BaseHp * (100 + (long)character["spFortitude"]) / 100;
            character["hp"] = Math.Min((double)character["hp"], (double)character["maxHp"]);
            character["cooldownReduction"] = (long)character["spEndurance"] / 80.0;
            character["dodgeChance"] = (long)character["spStealth"] / 200.0;
            character["blockChance"] = (long)character["spShield"] / 100.0;
        }

        /// <summary>Answers this part's commands; false for a command that is not its own. What changes reaches the client in "s".</summary>
        bool Skills(string command, Dictionary<string, object> c)
        {
            switch (command)
            {
                case "csp":
                    // Taken whole when each skill holds 0 to 20 points and the sum fits the hero's level.
                    var points = SkillPoints.ToDictionary(k => k, k => Long(c, k));
                    lock (character)
                    {
                        if (points.Values.Any(p => p < 0 || p > 20) || points.Values.Sum() > MaxSkillPoints) return true;
                        foreach (var p in points) character[p.Key] = p.Value;
                        Derive();
                    }
                    return true;
                case "csb":
                    long button = Long(c, "spellButton"), spell = Long(c, "spellId");
                    if (button < 1 || button > 6) return true;
                    lock (character) character["sb" + button + "SpellId"] = spell;
                    Update(new Dictionary<string, object> { ["ssw"] = new Dictionary<string, object> { ["b"] = button, ["stid"] = spell } });
                    return true;
                case "develaddgold":
                    lock (character) character["gold"] = Math.Max(0, (long)character["gold"] + Long(c, "gold"));
                    return true;
                case "changelevel":
                    long level = Long(c, "level");
                    if (level < 1 || level > 20) return true;
                    lock (character)
                    {
                        character["level"] = level;
                        // A lower level gives back the points it no longer allows.
                        if (SkillPoints.Sum(k => (long)character[k]) > MaxSkillPoints)
                        {
                            foreach (string k in SkillPoints) character[k] = 0L;
                            Derive();
                        }
                    }
                    return true;
                case "resetcooldowns":
                    // The spells on the hero's bar are ready at once.
                    var ready = new Dictionary<string, object>();
                    lock (character)
                    {
                        foreach (string k in Cooldowns) character[k + "Cooldown"] = 0.0;
                        for (int i = 1; i <= 6; i++) if ((long)character["sb" + i + "SpellId"] > 0) ready[i.ToString()] = character["sb" + i + "SpellId"];
                    }
                    Update(new Dictionary<string, object> { ["cr"] = ready });
                    return true;
                case "develresetquestconvo":
                    // The quest log is emptied, as the client empties its own, so every quest giver starts over.
                    lock (character) character["quests"] = new Dictionary<string, object>();
                    return true;
                case "develresetcharacter":
                    // The same character afresh with the chosen skill: its id, name and looks stay.
                    lock (character)
                    {
                        var fresh = NewCharacter(Id, (string)character["inhabitantName"], new Dictionary<string, object>
                        {
                            ["sex"] = character["sex"], ["raceid"] = character["raceId"], ["skill"] = Text(c, "skill"), ["skinToneID"] = character["skinToneID"],
                            ["eyeColorID"] = character["eyeColorID"], ["hairStyleID"] = character["hairStyleID"], ["hairColorID"] = character["hairColorID"]
                        });
                        foreach (var p in fresh) character[p.Key] = p.Value;
                    }
                    return true;
                default: return false;
            }
        }
    }
}
