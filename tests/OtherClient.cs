/*
 * Acts as a second player in the game server, alongside the hero under test. It authenticates over
 * a TLS command channel, picks its first character and sets it up, then opens a TLS update channel
 * using the update token from the login reply. Command messages are JSON ending in "<EOF>". Update
 * messages are BinaryWriter length-prefixed strings, and a background thread queues every one it
 * reads. A static list tracks live clients so the next test can dispose all of them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;
using MiniJSON;

/// <summary>A second player's client, speaking the game server's protocol: signs in, enters the world with its character, moves.</summary>
public sealed class OtherClient : IDisposable
{
    readonly SslStream commands, updates;
    readonly BinaryWriter updateWriter;
    public readonly long id;
    public readonly string name;
    /// <summary>What the server told this client on the update channel.</summary>
    public readonly System.Collections.Concurrent.ConcurrentQueue<Dictionary<string, object>> heard = new System.Collections.Concurrent.ConcurrentQueue<Dictionary<string, object>>();

    /// <summary>
    /// A client registers here as the first step of its constructor, so CloseAll reaches it even if
    /// setup fails partway.
    /// </summary>
    static readonly List<OtherClient> open = new List<OtherClient>();

    /// <summary>Every other player signs off, so that the next test's world holds only its own.</summary>
    public static void CloseAll() { foreach (OtherClient c in open.ToArray()) c.Dispose(); }

    public OtherClient(UserAccount a)
    {
        open.Add(this);
        // The character is created for the account before sign-in, so getcharacters below has an
        // entry to return.
        name = World.NewCharacter(a);
        commands = Connect(Servers.Game.commandPort);
        var login = (Dictionary<string, object>)Json.Deserialize(Ask(new Dictionary<string, object> { ["command"] = "authenticate", ["username"] = a.username, ["password"] = a.password, ["storedPassword"] = false }));
        // The character id is the first key of the getcharacters reply, parsed as a long.
        id = long.Parse(((Dictionary<string, object>)Json.Deserialize(Ask(new Dictionary<string, object> { ["command"] = "getcharacters" }))).Keys.First());
        Ask(new Dictionary<string, object> { ["command"] = "setupplayer", ["characterId"] = id });
        updates = Connect(Servers.Game.updatePort);
        updateWriter = new BinaryWriter(updates);
        // The update channel is opened by sending the character id with the updateToken taken from
        // the authenticate reply.
        updateWriter.Write(Json.Serialize(new Dictionary<string, object> { ["characterID"] = id, ["updateToken"] = login["updateToken"] }));
        var reader = new BinaryReader(updates);
        // The first reply on the update channel is read and dropped, so it never reaches the heard
        // queue.
        reader.ReadString();
        // The thread keeps queueing decoded messages until a read throws, for example when Dispose
        // closes the stream. The exception is swallowed, and the thread is a background thread, so
        // it does not keep the process alive.
        new System.Threading.Thread(() => { try { while (true) heard.Enqueue((Dictionary<string, object>)Json.Deserialize(reader.ReadString())); } catch (Exception) { } }) { IsBackground = true }.Start();
        Write(new Dictionary<string, object> { ["command"] = "su" });
    }

    static SslStream Connect(int port)
    {
        var ssl = new SslStream(new TcpClient("localhost", port).GetStream());
        ssl.AuthenticateAsClient("localhost");
        return ssl;
    }

    /// <summary>
    /// Sends without reading a reply. Ask builds on this and then collects the answer.
    /// </summary>
    public void Write(Dictionary<string, object> command) => commands.Write(Encoding.UTF8.GetBytes(Json.Serialize(command) + "<EOF>"));

    /// <summary>
    /// Reads 4096-byte chunks until the accumulated text contains "&lt;EOF&gt;", then returns
    /// everything before the first marker.
    /// </summary>
    string Ask(Dictionary<string, object> command)
    {
        Write(command);
        var text = new StringBuilder();
        var buffer = new byte[4096];
        while (!text.ToString().Contains("<EOF>")) text.Append(Encoding.UTF8.GetString(buffer, 0, commands.Read(buffer, 0, buffer.Length)));
        return text.ToString().Substring(0, text.ToString().IndexOf("<EOF>"));
    }

    /// <summary>
    /// Position updates go over the update channel, not the command channel, with z fixed at 4.
    /// </summary>
    public void Move(double x, double y) =>
        updateWriter.Write(Json.Serialize(new Dictionary<string, object> { ["command"] = "u", ["x"] = x, ["y"] = y, ["z"] = 4 }));

    /// <summary>The last message of that key the server sent this client, waiting up to fifteen seconds for one.</summary>
    public object Heard(string key)
    {
        // 1500 tries with a 10 ms pause after each gives about fifteen seconds. Each try scans a
        // snapshot of the queue for the newest message holding the key.
        for (int i = 0; i < 1500; i++, System.Threading.Thread.Sleep(10))
            if (heard.LastOrDefault(m => m.ContainsKey(key)) is Dictionary<string, object> m) return m[key];
        return null;
    }

    /// <summary>
    /// The null check lets Dispose run on a client whose constructor failed before the update
    /// channel was set.
    /// </summary>
    public void Dispose() { open.Remove(this); commands.Dispose(); updates?.Dispose(); }
}
