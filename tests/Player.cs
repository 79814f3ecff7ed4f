using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the start as the player does: typed lines and frames, with PlayerPrefs in a file of the test's own.</summary>
public static class Player
{
    public static void Start(Action<string> prefs = null)
    {
        PlayerPrefs.file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
        prefs?.Invoke(PlayerPrefs.file);
        Host.Start();
    }

    public static void Type(params string[] lines)
    {
        foreach (string line in lines)
        {
            Host.Do(line);
            for (; Host.waitFrames > 0; Host.waitFrames--) Host.Frame();
        }
    }

    public static string Sees => Host.Show();
}
