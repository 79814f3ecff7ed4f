// Stand-in for the game server's skill points, the spell bar and the developer tools.
using System;
using System.Collections.Generic;
using System.Linq;

public partial class GameServer
{
    public partial class Session
    {
        /// <summary>Answers this part's commands; false for a command that is not its own.</summary>
        bool Skills(string command, Dictionary<string, object> c) => false;
    }
}
