// Stand-in for the game's analytics SDK (the global-namespace Analytics class, not Unity's
// UnityEngine.Analytics). Nothing is sent anywhere: it only prints each event, one line each.
using System;

/// <summary>Event logging: category / action / value.</summary>
public static class Analytics
{
    public static void init()
    {
    }

    public static void LogEvent(string category, string action, int value)
    {
        Console.WriteLine("[analytics] " + category + " / " + action + " / " + value);
    }

    /// <summary>Clears all state (it keeps none).</summary>
    public static void Reset()
    {
    }
}
