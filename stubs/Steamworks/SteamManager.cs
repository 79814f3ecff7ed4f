// Stands in for the SteamManager helper script that ships beside Steamworks.NET.
public static class SteamManager
{
    /// <summary>False: no Steam client runs here, so Steam was never initialised.</summary>
    public static bool Initialized
    {
        get { return false; }
    }
}
