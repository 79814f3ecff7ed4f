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
        };
        foreach (string k in SkillPoints.Concat(Standings)) r[k] = 0L;
        for (int i = 1; i <= 6; i++) r["sb" + i + "SpellId"] = 0L;
        foreach (string k in Cooldowns) r[k + "Cooldown"] = 0.0;
        return r;
    }

    partial class Session
    {
        public BinaryWriter updates;
        readonly object updateLock = new object();

        /// <summary>Sends one message on the update channel, length-prefixed.</summary>
        public void Update(Dictionary<string, object> message)
        {
            if (updates == null) return;
            lock (updateLock) { updates.Write(MiniJSON.Json.Serialize(message)); updates.Flush(); }
        }

        /// <summary>The in-world commands; false ends the connection.</summary>
        bool World(string command, Dictionary<string, object> c)
        {
            switch (command)
            {
                case "setupplayer":
                    long id = Long(c, "characterId");
                    if (game.owners.TryGetValue(id, out UserAccount owner) && owner == account)
                    {
                        character = game.characters[id];
                        account.lastCharacterID = id;
                    }
                    Send(new Dictionary<string, object> { ["setup"] = character != null });
                    break;
            }
            return true;
        }

        /// <summary>Takes one message from the client's update channel.</summary>
        public void Updated(Dictionary<string, object> u) { }

        void LeftWorld() { }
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
