using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>Into the world as a player gets there: the server panel's sign-in, the character list, the slot's button.</summary>
public static class World
{
    /// <summary>A new character of a new account, made on the game server as createcharacter would.</summary>
    public static string NewCharacter(UserAccount a)
    {
        string name = "Hero" + Guid.NewGuid().ToString("N").Substring(0, 6);
        Servers.Game.Create(a, new Dictionary<string, object> { ["name"] = name, ["raceid"] = 1L, ["sex"] = "m", ["skill"] = "swords",
            ["skinToneID"] = 1L, ["eyeColorID"] = 1L, ["hairStyleID"] = 1L, ["hairColorID"] = 1L });
        return name;
    }

    /// <summary>Signs in to the game server as ServerPanelScript.Login does after the accounts service's login: on to the character list.</summary>
    public static void SignIn(UserAccount a)
    {
        Account.username = a.username;
        Account.password = a.password;
        Account.storedPassword = false;
        SocketLogin.windsserver = Servers.Game.host;
        SocketLogin.windsserverport = Servers.Game.commandPort;
        SocketLogin.windsupdateport = Servers.Game.updatePort;
        SceneManager.LoadScene("ServerLogin");
    }

    /// <summary>Picks the game server (as ServerPanelScript.Login does), then enters the world with the account's character in slot 1 (a new one if it has none).</summary>
    public static string Enter(UserAccount a = null)
    {
        a ??= Servers.NewAccount();
        // Each test finds the zone's NPCs as the world starts: whole, alive, at peace.
        foreach (GameServer.Npc npc in Servers.Game.NpcsIn(GameServer.StartZone)) lock (npc) { npc.hp = npc.maxHp; npc.alive = true; npc.foe = null; }
        string name = Servers.Game.CharacterCount(a) == 0 ? NewCharacter(a)
            : (string)Servers.Game.characters[a.lastCharacterID]["inhabitantName"];
        Player.Start();
        SignIn(a);
        Player.WaitFor("slot1/description: " + name);
        Player.Type("call slot1/CharacterSlotScript.SelectCreate");
        Player.WaitFor("Level: 1");
        return name;
    }
}
