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

    /// <summary>Prefs the selection scene seeds on first launch: one washer and one dryer placed.</summary>
    protected static readonly string[] Seeded =
        { "washMachineAtPlace0 int 0", "dryingMachineAtPlace0 int 0", "miniGame1Count int 10", "miniGame2Count int 10" };

    /// <summary>Loads the gameplay scene as a level button does, then presses Start.</summary>
    protected void StartLevel(int level, int customers, int target, int seconds)
    {
        SelectionScene.selectedLevelNumber = level;
        SelectionScene.numberOfCustomers = customers;
        SelectionScene.TotalCashToEarn = target;
        SelectionScene.TotalLevelTime = seconds;
        LoadingScene.LoadScene(2);
        Run("wait 0.5", "click StartButton", "wait 0.6");
    }

    /// <summary>A collider on the Default layer just in front of the point (x, y), as scenery would be.</summary>
    protected static void ShadeOver(float x, float y)
    {
        var shade = new GameObject("Shade");
        shade.transform.position = new Vector3(x, y, -4);
        shade.AddComponent<BoxCollider>().size = Vector3.one;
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
