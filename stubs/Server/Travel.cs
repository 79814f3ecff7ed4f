// Stand-in for the game server's transports between zones and the zones' triggers.
using System;
using System.Collections.Generic;
using System.Linq;

public partial class GameServer
{
    /// <summary>Adds this part's NPCs to the world.</summary>
    void PopulateTravel() { }

    public partial class Session
    {
        /// <summary>Answers this part's commands; false for a command that is not its own.</summary>
        bool Travel(string command, Dictionary<string, object> c) => false;
    }
}
