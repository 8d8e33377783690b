// Stand-in for the Vungle ads SDK. No ad network is contacted and nothing is drawn: it only keeps
// whether it was initialised and prints what a player would see, one line each.
using System;

/// <summary>Vungle video ads: init with the app ID, then play ads by placement ID.</summary>
public static class Vungle
{
    private static bool initialized;

    public static void init(string appId)
    {
        initialized = true;
        Console.WriteLine("[ads] vungle initialised " + appId);
    }

    public static void playAd(string placementId)
    {
        if (!initialized)
        {
            Console.WriteLine("[ads] vungle not initialised");
            return;
        }
        Console.WriteLine("[ads] vungle ad " + placementId);
    }

    /// <summary>Clears all state: not initialised.</summary>
    public static void Reset()
    {
        initialized = false;
    }
}
