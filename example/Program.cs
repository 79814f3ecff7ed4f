// The start: plays Unity's part for the game's scripts. Loads "Login", runs frames at real pace and reads the player's input from standard input.
using System;
using System.Collections.Concurrent;
using System.Threading;

public static class Program
{
    public static void Main()
    {
        var lines = new BlockingCollection<string>();
        new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();
        Host.Start();
        while (true)
        {
            if (Host.waitFrames == 0 && lines.TryTake(out string line))
            {
                if (!Host.Do(line)) UnityEngine.Application.Quit();
                continue;
            }
            if (Host.waitFrames > 0) Host.waitFrames--;
            Host.Frame();
            Thread.Sleep(20);
        }
    }
}
