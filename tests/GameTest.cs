using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh world and PlayerPrefs file, stdout captured, the host's commands.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter stdout = Console.Out;
    readonly string prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
        Console.SetOut(output);
    }

    /// <summary>Starts the game with the given prefs file lines ("name type value").</summary>
    protected void Boot(params string[] prefs)
    {
        File.WriteAllLines(prefsFile, prefs);
        Host.Boot();
    }

    protected void Run(params string[] commands)
    {
        foreach (string c in commands) Host.Run(c);
    }

    /// <summary>What the game printed so far; Clear() forgets it.</summary>
    protected string Output => output.ToString();
    protected void Clear() => output.GetStringBuilder().Clear();

    protected static GameObject Find(string name) => Host.Find(name);
    protected static T Find<T>(string name) where T : Component => Host.Find<T>(name);

    public void Dispose()
    {
        Console.SetOut(stdout);
        Engine.Reset();
        Time.timeScale = 1;
        File.Delete(prefsFile);
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", null);
    }
}
