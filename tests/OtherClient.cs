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

    public OtherClient(UserAccount a)
    {
        name = World.NewCharacter(a);
        commands = Connect(Servers.Game.commandPort);
        var login = (Dictionary<string, object>)Json.Deserialize(Ask(new Dictionary<string, object> { ["command"] = "authenticate", ["username"] = a.username, ["password"] = a.password, ["storedPassword"] = false }));
        id = long.Parse(((Dictionary<string, object>)Json.Deserialize(Ask(new Dictionary<string, object> { ["command"] = "getcharacters" }))).Keys.First());
        Ask(new Dictionary<string, object> { ["command"] = "setupplayer", ["characterId"] = id });
        updates = Connect(Servers.Game.updatePort);
        updateWriter = new BinaryWriter(updates);
        updateWriter.Write(Json.Serialize(new Dictionary<string, object> { ["characterID"] = id, ["updateToken"] = login["updateToken"] }));
        new BinaryReader(updates).ReadString();
        Write(new Dictionary<string, object> { ["command"] = "su" });
    }

    static SslStream Connect(int port)
    {
        var ssl = new SslStream(new TcpClient("localhost", port).GetStream());
        ssl.AuthenticateAsClient("localhost");
        return ssl;
    }

    void Write(Dictionary<string, object> command) => commands.Write(Encoding.UTF8.GetBytes(Json.Serialize(command) + "<EOF>"));

    string Ask(Dictionary<string, object> command)
    {
        Write(command);
        var text = new StringBuilder();
        var buffer = new byte[4096];
        while (!text.ToString().Contains("<EOF>")) text.Append(Encoding.UTF8.GetString(buffer, 0, commands.Read(buffer, 0, buffer.Length)));
        return text.ToString().Substring(0, text.ToString().IndexOf("<EOF>"));
    }

    public void Move(double x, double y) =>
        updateWriter.Write(Json.Serialize(new Dictionary<string, object> { ["command"] = "u", ["x"] = x, ["y"] = y, ["z"] = 4 }));

    public void Dispose() { commands.Dispose(); updates.Dispose(); }
}
