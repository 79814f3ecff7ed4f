using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the start as the player does: typed lines and frames, with PlayerPrefs in a file of the test's own.</summary>
public static class Player
{
    /// <summary>The tests' PlayerPrefs files, in a folder of this run's own.</summary>
    static readonly string Prefs = System.IO.Directory.CreateTempSubdirectory("prefs-").FullName;

    public static void Start(Action<string> prefs = null)
    {
        PlayerPrefs.file = System.IO.Path.Combine(Prefs, Guid.NewGuid() + ".json");
        prefs?.Invoke(PlayerPrefs.file);
        // What an earlier test left running is unloaded first: its hero logs off.
        if (Hero.current) try { Hero.current.LogOff(); } catch (NullReferenceException) { }
        OtherClient.CloseAll();
        do { UnityEngine.SceneManagement.SceneManager.LoadScene("(none)"); Host.Frame(); }
        while (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "(none)");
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

    /// <summary>Runs frames at about real pace until the player sees that text (network replies take real time).</summary>
    public static string WaitFor(string text)
    {
        for (int i = 0; i < 1500 && !Sees.Contains(text); i++) { Host.Frame(); System.Threading.Thread.Sleep(10); }
        Assert.True(Sees.Contains(text), "not seen: " + text + "\n" + Sees);
        return Sees;
    }
}
