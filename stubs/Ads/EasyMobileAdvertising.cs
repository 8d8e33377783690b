// Stand-in for the EasyMobile advertising SDK (banner and interstitial ads). No ad network is
// contacted and nothing is drawn: it only keeps the little state the calls imply and prints what a
// player would see, one line each.
using System;

namespace EasyMobile
{
    /// <summary>Networks a banner can come from.</summary>
    public enum BannerAdNetwork
    {
        AudienceNetwork
    }

    /// <summary>Networks an interstitial can come from.</summary>
    public enum InterstitialAdNetwork
    {
        AudienceNetwork
    }

    /// <summary>Where a banner sits on the screen.</summary>
    public enum BannerAdPosition
    {
        Top
    }

    /// <summary>A banner size; only SmartBanner exists.</summary>
    public class BannerAdSize
    {
        public static readonly BannerAdSize SmartBanner = new BannerAdSize();

        private BannerAdSize()
        {
        }
    }

    /// <summary>An ad placement; only Default exists.</summary>
    public class AdPlacement
    {
        public static readonly AdPlacement Default = new AdPlacement();

        private AdPlacement()
        {
        }
    }

    /// <summary>
    /// Banner show/hide and interstitial load/show. An interstitial shows only after it was
    /// loaded, and showing it uses it up.
    /// </summary>
    public static class Advertising
    {
        private static bool bannerShown;
        private static BannerAdPosition bannerPosition;
        private static bool interstitialLoaded;

        /// <summary>True while a banner is on screen.</summary>
        public static bool IsBannerShown { get { return bannerShown; } }

        public static void ShowBannerAd(BannerAdNetwork network, BannerAdPosition position, BannerAdSize size)
        {
            if (bannerShown && bannerPosition == position)
            {
                return;
            }
            bannerShown = true;
            bannerPosition = position;
            Console.WriteLine("[ads] banner shown at " + position);
        }

        public static void HideBannerAd(BannerAdNetwork network, AdPlacement placement)
        {
            if (!bannerShown)
            {
                return;
            }
            bannerShown = false;
            Console.WriteLine("[ads] banner hidden");
        }

        public static void LoadInterstitialAd(InterstitialAdNetwork network, AdPlacement placement)
        {
            if (interstitialLoaded)
            {
                return;
            }
            interstitialLoaded = true;
            Console.WriteLine("[ads] interstitial loaded");
        }

        public static void ShowInterstitialAd(InterstitialAdNetwork network, AdPlacement placement)
        {
            if (!interstitialLoaded)
            {
                Console.WriteLine("[ads] interstitial not loaded");
                return;
            }
            interstitialLoaded = false;
            Console.WriteLine("[ads] interstitial shown");
        }

        /// <summary>Clears all state: no banner, no interstitial loaded.</summary>
        public static void Reset()
        {
            bannerShown = false;
            bannerPosition = BannerAdPosition.Top;
            interstitialLoaded = false;
        }
    }
}
