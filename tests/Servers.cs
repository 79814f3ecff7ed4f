using System;

/// <summary>The servers' stand-ins, started in-process once: the accounts service on 443, the game server on free ports.</summary>
public static class Servers
{
    public static readonly Accounts Accounts = new Accounts();
    public static readonly GameServer Game = new GameServer(Accounts);

    static bool web;

    static Servers() => Game.Start();

    /// <summary>The accounts service listens on 443 only for the tests that go through it.</summary>
    public static void Web()
    {
        lock (Accounts) if (!web) { Accounts.Start().Wait(); web = true; }
    }

    /// <summary>An account of the test's own, made on the service as the create-account call would.</summary>
    public static UserAccount NewAccount(string password = "secret1")
    {
        string id = Guid.NewGuid().ToString("N").Substring(0, 8);
        var a = new UserAccount { username = id + "@example.org", password = password, firstName = "Test", lastName = "Player", nickname = "n" + id };
        Accounts.byName[a.username] = a;
        return a;
    }
}
