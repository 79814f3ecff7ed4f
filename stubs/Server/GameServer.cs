// Stand-in for the game server: TLS on localhost, a command port (UTF-8 frames ending in <EOF>) and an update port (length-prefixed strings); characters and world kept in memory.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MiniJSON;

public partial class GameServer
{
    public string name = "Local", host = "localhost", location = "This machine";
    public int commandPort, updatePort;
    public readonly Accounts accounts;
    /// <summary>Each character's record, keyed by id: the keys the client's "gc" reads.</summary>
    public readonly ConcurrentDictionary<long, Dictionary<string, object>> characters = new ConcurrentDictionary<long, Dictionary<string, object>>();
    readonly ConcurrentDictionary<long, UserAccount> owners = new ConcurrentDictionary<long, UserAccount>();
    readonly List<Session> sessions = new List<Session>();
    TcpListener commandListener, updateListener;
    long lastCharacterID;

    public GameServer(Accounts accounts) { this.accounts = accounts; accounts.game = this; }

    public int Population { get { lock (sessions) return sessions.Count(s => s.character != null); } }
    public int CharacterCount(UserAccount a) => owners.Values.Count(o => o == a);
    public long ZoneOf(long id) => characters.TryGetValue(id, out var c) ? SceneZone((long)c["zoneId"]) : 0;

    /// <summary>Listens on localhost; port 0 takes a free one.</summary>
    public void Start(int commandPort = 0, int updatePort = 0)
    {
        commandListener = new TcpListener(IPAddress.Loopback, commandPort);
        commandListener.Start();
        this.commandPort = ((IPEndPoint)commandListener.LocalEndpoint).Port;
        updateListener = new TcpListener(IPAddress.Loopback, updatePort);
        updateListener.Start();
        this.updatePort = ((IPEndPoint)updateListener.LocalEndpoint).Port;
        Accept(commandListener, s => new Session(this, s).Commands());
        Accept(updateListener, Updates);
        PopulateWorld();
        // A hero that leaves the world in the middle of a tick is passed over until the next.
        new Thread(() => { while (true) { Thread.Sleep(100); try { Tick(); } catch (Exception e) when (e is NullReferenceException || e is ArgumentNullException) { } } }) { IsBackground = true }.Start();
    }


    static void Accept(TcpListener listener, Action<SslStream> serve) => Task.Run(async () =>
    {
        while (true)
        {
            TcpClient client;
            try { client = await listener.AcceptTcpClientAsync(); } catch { return; }
            _ = Task.Run(() =>
            {
                try
                {
                    var ssl = new SslStream(client.GetStream());
                    ssl.AuthenticateAsServer(Certificate.Get());
                    serve(ssl);
                }
                catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is System.Security.Authentication.AuthenticationException) { }
                finally { client.Close(); }
            });
        }
    });

    /// <summary>One client's command connection.</summary>
    public partial class Session
    {
        readonly GameServer game;
        readonly SslStream stream;
        readonly object writeLock = new object();
        public UserAccount account;
        public Dictionary<string, object> character;
        public string updateToken;

        public Session(GameServer game, SslStream stream) { this.game = game; this.stream = stream; }

        /// <summary>Writes one frame alone: the client's reader cuts at the last &lt;EOF&gt; it sees.</summary>
        public void Send(object reply)
        {
            byte[] frame = Encoding.UTF8.GetBytes((reply as string ?? Json.Serialize(reply)) + "<EOF>");
            lock (writeLock) { stream.Write(frame); stream.Flush(); }
        }

        public void Close() { stream.Close(); updates?.BaseStream.Close(); }

        public void Commands()
        {
            lock (game.sessions) game.sessions.Add(this);
            try
            {
                var text = new StringBuilder();
                var buffer = new byte[4096];
                var decoder = Encoding.UTF8.GetDecoder();
                int n;
                while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    var chars = new char[decoder.GetCharCount(buffer, 0, n)];
                    decoder.GetChars(buffer, 0, n, chars, 0);
                    text.Append(chars);
                    for (int end; (end = text.ToString().IndexOf("<EOF>")) >= 0; text.Remove(0, end + 5))
                        if (Json.Deserialize(text.ToString(0, end)) is Dictionary<string, object> command && !Command(command)) return;
                }
            }
            finally { lock (game.sessions) game.sessions.Remove(this); LeftWorld(); }
        }

        /// <summary>Answers one command; false ends the connection.</summary>
        bool Command(Dictionary<string, object> c)
        {
            string command = c.TryGetValue("command", out object o) ? o as string : null;
            if (account == null && command != "authenticate") return false;
            switch (command)
            {
                case "authenticate": Authenticate(c); break;
                case "getcharacters": Send(game.CharactersOf(account)); break;
                case "checkname": Send(game.NameFree(Text(c, "name")) ? "true" : "false"); break;
                case "createcharacter": Send(new Dictionary<string, object> { ["r"] = game.Create(account, c) }); break;
                case "deletecharacter": game.Delete(account, Long(c, "id")); break;
                case "logout": return false;
                default: return World(command, c);
            }
            return true;
        }

        void Authenticate(Dictionary<string, object> c)
        {
            bool stored = c.TryGetValue("storedPassword", out object s) && s is true;
            account = game.accounts.Find(Text(c, "username"), Text(c, "password"), stored);
            if (account == null) { Send(new Dictionary<string, object> { ["login"] = false, ["error"] = "Invalid e-mail address or password" }); return; }
            // One session an account: signing in again ends the one before.
            lock (game.sessions) foreach (Session old in game.sessions.Where(o => o != this && o.account == account).ToList()) old.Close();
            updateToken = Guid.NewGuid().ToString("N");
            Send(new Dictionary<string, object> { ["login"] = true, ["updateToken"] = updateToken, ["error"] = "" });
        }
    }

    static string Text(Dictionary<string, object> d, string key) => d.TryGetValue(key, out object v) ? v as string ?? "" : "";
    static long Long(Dictionary<string, object> d, string key) => d.TryGetValue(key, out object v) && v is long l ? l : 0;

    Dictionary<string, object> CharactersOf(UserAccount a)
    {
        var list = new Dictionary<string, object>();
        foreach (var pair in owners.Where(p => p.Value == a).OrderBy(p => p.Key))
        {
            var c = characters[pair.Key];
            var entry = new Dictionary<string, object>
            {
                ["name"] = c["inhabitantName"], ["level"] = c["level"], ["zoneid"] = SceneZone((long)c["zoneId"]), ["raceid"] = c["raceId"], ["sex"] = c["sex"],
                ["skinToneID"] = c["skinToneID"], ["eyeColorID"] = c["eyeColorID"], ["hairStyleID"] = c["hairStyleID"], ["hairColorID"] = c["hairColorID"]
            };
            foreach (string slot in new[] { "legs", "chest", "head", "hands", "feet", "primary", "secondary" })
                if (c.TryGetValue(slot + "ModelID", out object model) && model is long m && m > 0) entry[slot] = m;
            list[pair.Key.ToString()] = entry;
        }
        return list;
    }

    bool NameFree(string name) => name.Trim() != "" && !characters.Values.Any(c => string.Equals((string)c["inhabitantName"], name.Trim(), StringComparison.OrdinalIgnoreCase));

    public Dictionary<string, object> Create(UserAccount a, Dictionary<string, object> c)
    {
        string name = Text(c, "name").Trim();
        if (name == "") return new Dictionary<string, object> { ["success"] = false, ["reason"] = "Your character's name cannot be blank" };
        if (CharacterCount(a) >= 4) return new Dictionary<string, object> { ["success"] = false, ["reason"] = "All four character slots are taken" };
        lock (characters)
        {
            if (!NameFree(name)) return new Dictionary<string, object> { ["success"] = false, ["reason"] = name + " is taken, you must choose a different name." };
            long id = ++lastCharacterID;
            characters[id] = NewCharacter(id, name, c);
            owners[id] = a;
        }
        return new Dictionary<string, object> { ["success"] = true, ["reason"] = "" };
    }

    void Delete(UserAccount a, long id)
    {
        if (owners.TryGetValue(id, out UserAccount owner) && owner == a && owners.TryRemove(id, out _))
        {
            characters.TryRemove(id, out _);
            if (a.lastCharacterID == id) a.lastCharacterID = 0;
        }
    }
}
