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

    /// <summary>A touch on the NPC of that name where the camera shows it.</summary>
    public static void Touch(string name)
    {
        UnityEngine.Camera camera = CameraScript.current.camera;
        UnityEngine.Vector3 d = System.Linq.Enumerable.First(UnityEngine.Object.FindObjectsOfType<NPC>(), n => n.inhabitantName == name).transform.position - camera.transform.position;
        float pixels = UnityEngine.Screen.height / (2 * camera.orthographicSize);
        Type($"action Player.PrimaryFingerPosition {UnityEngine.Screen.width / 2 + d.x * pixels} {UnityEngine.Screen.height / 2 + d.y * pixels}", "action Player.TouchSelect", "wait 1");
    }

    /// <summary>Runs frames at about real pace, up to that many, until that holds (network replies and cooldowns take real time).</summary>
    public static void Until(Func<bool> done, int frames)
    {
        for (int i = 0; i < frames && !done(); i++) { Host.Frame(); System.Threading.Thread.Sleep(10); }
    }

    /// <summary>Runs frames until the player sees that text.</summary>
    public static string WaitFor(string text)
    {
        Until(() => Sees.Contains(text), 1500);
        Assert.True(Sees.Contains(text), "not seen: " + text + "\n" + Sees);
        return Sees;
    }
}
