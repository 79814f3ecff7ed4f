// Stand-in for the accounts web service (accounts, login, password reset, nickname check, game server list): plain HTTPS, accounts kept in memory.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using MiniJSON;

public class UserAccount
{
    public string username, password, firstName, lastName, nickname;
    /// <summary>What the client may remember instead of the password.</summary>
    public string storedKey = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
    /// <summary>The character last played, 0 for none; set by the game server.</summary>
    public long lastCharacterID;

    public bool Accepts(string given, bool stored) => given == (stored ? storedKey : password);
}

public class Accounts
{
    public readonly ConcurrentDictionary<string, UserAccount> byName = new ConcurrentDictionary<string, UserAccount>(StringComparer.OrdinalIgnoreCase);
    /// <summary>The game server that the login reply and the server list name.</summary>
    public GameServer game;
    WebApplication app;

    public UserAccount Find(string username, string password, bool stored) =>
        username != null && byName.TryGetValue(username, out UserAccount a) && a.Accepts(password, stored) ? a : null;

    public async Task Start(int port = 443)
    {
        WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
        builder.Logging.ClearProviders();
        builder.WebHost.ConfigureKestrel(k => k.Listen(IPAddress.Loopback, port, l => l.UseHttps(Certificate.Get())));
        app = builder.Build();
        app.MapPost("/api/account/login/", async (HttpRequest r) => Reply(Login(await Body(r))));
        app.MapPost("/api/account/requestpasswordresetemail/", async (HttpRequest r) => Reply(ResetPassword(await Body(r))));
        app.MapPost("/api/account", async (HttpRequest r) => Reply(Create(await Body(r))));
        app.MapGet("/api/account/nickname/{nickname}", (string nickname) => byName.Values.Any(a => a.nickname.Equals(nickname, StringComparison.OrdinalIgnoreCase)) ? "true" : "false");
        app.MapGet("/api/server", (HttpRequest r) => Reply(Servers(r.Headers.Authorization, r.Headers["Stored-Password"])));
        await app.StartAsync();
    }

    public Task WaitForShutdown() => Microsoft.Extensions.Hosting.HostingAbstractionsHostExtensions.WaitForShutdownAsync(app);

    static async Task<Dictionary<string, object>> Body(HttpRequest r) =>
        Json.Deserialize(await new StreamReader(r.Body, Encoding.UTF8).ReadToEndAsync()) as Dictionary<string, object> ?? new Dictionary<string, object>();

    static IResult Reply(Dictionary<string, object> reply) => Results.Text(Json.Serialize(reply), "application/json");

    static string Text(Dictionary<string, object> d, string key) => d.TryGetValue(key, out object v) ? v as string ?? "" : "";

    Dictionary<string, object> Create(Dictionary<string, object> d)
    {
        var a = new UserAccount { username = Text(d, "username"), password = Text(d, "password"), firstName = Text(d, "firstName"), lastName = Text(d, "lastName"), nickname = Text(d, "nickname") };
        if (a.username == "" || a.password.Length < 6)
            return new Dictionary<string, object> { ["success"] = false, ["clientMessage"] = "An e-mail address and a password of at least 6 characters are needed." };
        if (byName.Values.Any(x => x.nickname.Equals(a.nickname, StringComparison.OrdinalIgnoreCase)))
            return new Dictionary<string, object> { ["success"] = false, ["clientMessage"] = "The nickname " + a.nickname + " is already in use." };
        if (!byName.TryAdd(a.username, a))
            return new Dictionary<string, object> { ["success"] = false, ["clientMessage"] = "An account with the e-mail address " + a.username + " already exists." };
        var reply = new Dictionary<string, object> { ["success"] = true };
        if (d.TryGetValue("returnStored", out object r) && r is true) reply["storedPassword"] = a.storedKey;
        return reply;
    }

    Dictionary<string, object> Login(Dictionary<string, object> d)
    {
        UserAccount a = Find(Text(d, "username"), Text(d, "password"), d.TryGetValue("storedPassword", out object s) && s is true);
        if (a == null) return new Dictionary<string, object> { ["login"] = false, ["message"] = "Invalid e-mail address or password" };
        var reply = new Dictionary<string, object> { ["login"] = true, ["server"] = null };
        if (d.TryGetValue("returnStored", out object r) && r is true) reply["storedKey"] = a.storedKey;
        // The game server last played on is named, with the character to resume.
        if (a.lastCharacterID > 0 && game != null)
        {
            reply["server"] = game.host;
            reply["commPort"] = game.commandPort;
            reply["updatePort"] = game.updatePort;
            reply["characterID"] = a.lastCharacterID;
            reply["zoneID"] = game.ZoneOf(a.lastCharacterID);
        }
        return reply;
    }

    Dictionary<string, object> ResetPassword(Dictionary<string, object> d)
    {
        // No mail leaves this machine: the reply says what the service would do.
        string username = Text(d, "username");
        return new Dictionary<string, object> { ["message"] = byName.ContainsKey(username)
            ? "A password reset e-mail has been sent to " + username
            : "No account uses the e-mail address " + username };
    }

    Dictionary<string, object> Servers(string authorization, string storedPassword)
    {
        string[] creds = authorization != null && authorization.StartsWith("Basic ")
            ? Encoding.Latin1.GetString(Convert.FromBase64String(authorization.Substring(6))).Split(':', 2) : new string[0];
        UserAccount a = creds.Length == 2 ? Find(creds[0], creds[1], storedPassword == "True") : null;
        if (a == null) return new Dictionary<string, object> { ["error"] = "Invalid e-mail address or password" };
        var servers = new Dictionary<string, object>();
        if (game != null)
            servers[game.name] = new Dictionary<string, object>
            {
                ["server"] = game.host, ["characters"] = game.CharacterCount(a), ["population"] = game.Population,
                ["location"] = game.location, ["test"] = false, ["online"] = true, ["commPort"] = game.commandPort, ["updatePort"] = game.updatePort
            };
        return servers;
    }
}
