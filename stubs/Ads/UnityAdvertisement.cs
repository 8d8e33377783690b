// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements). No ad network is contacted and
// nothing is drawn: it only keeps whether it was initialised and prints what a player would see,
// one line each.
using System;

namespace UnityEngine.Advertisements
{
    /// <summary>Unity video ads: supported here, ready once initialised.</summary>
    public static class Advertisement
    {
        private static bool initialized;

        /// <summary>Unity Ads counts as supported on this platform.</summary>
        public static bool isSupported { get { return true; } }

        public static void Initialize(string gameId)
        {
            initialized = true;
            Console.WriteLine("[ads] unity ads initialised " + gameId);
        }

        /// <summary>An ad is ready exactly when the SDK was initialised.</summary>
        public static bool IsReady()
        {
            return initialized;
        }

        public static void Show()
        {
            if (!initialized)
            {
                Console.WriteLine("[ads] unity ad not ready");
                return;
            }
            Console.WriteLine("[ads] unity video ad shown");
        }

        /// <summary>Clears all state: not initialised.</summary>
        public static void Reset()
        {
            initialized = false;
        }
    }
}
