// Stand-in for the game's analytics SDK (the global-namespace Analytics class, not Unity's
// UnityEngine.Analytics). Nothing is sent anywhere: it only keeps whether it was initialised and
// prints each event, one line each.
using System;

/// <summary>Event logging: category / action / value.</summary>
public static class Analytics
{
    private static bool initialized;

    /// <summary>True once init was called.</summary>
    public static bool IsInitialized { get { return initialized; } }

    public static void init()
    {
        initialized = true;
    }

    public static void LogEvent(string category, string action, int value)
    {
        Console.WriteLine("[analytics] " + category + " / " + action + " / " + value);
    }

    /// <summary>Clears all state: not initialised.</summary>
    public static void Reset()
    {
        initialized = false;
    }
}
