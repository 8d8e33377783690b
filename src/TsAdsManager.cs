/*
 * Sets up ads once per run and offers static calls that other scenes use to show them. The first
 * Start copies the Android ids from the inspector into static fields, shows a top banner,
 * initializes Unity Ads and Vungle, and preloads an interstitial that showFb later displays.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using EasyMobile;


public class TsAdsManager : MonoBehaviour
{

    [Header("Google Ad Id's")]
    public string PSUnityID = string.Empty;
    public string PSVungleAd = string.Empty;
    public string PSPlacementID = string.Empty;
    public string GooglePackage = string.Empty;

    [Header("Apple Ad Id's")]
    public string APUnityID = string.Empty;
    public string ApVungleAd = string.Empty;
    public string ApPlacementID = string.Empty;
    public string AppleUrlLoc = string.Empty;

    [Space(20)]
    static string AndroidUnityIDLoc = null;
    static string IOSUnityIDLoc = null;

    static string AndroidvungleIDLoc = null;
    static string IOSvungleIDLoc = null;

    static string Androidvungleplacement = null;
    static string IOSvungleIDplacemnet = null;

    static string GooglePackageLoc = null;
    static string AppleUrl = null;

    /// <summary>
    /// Static, so it outlives scene loads and later instances skip setup.
    /// </summary>
    public static bool FirstTimeFlag = false;

    void Start()
    {
        if (!FirstTimeFlag)
        {
            FirstTimeFlag = true;

            // Static copies let the static show methods reach the ids without an instance.
            AndroidUnityIDLoc = PSUnityID;
            AndroidvungleIDLoc = PSVungleAd;
            Androidvungleplacement = PSPlacementID;
            GooglePackageLoc = GooglePackage;

            ShowBanner();
            InitializeUnityAds();
            InitializevungleAds();

            Advertising.LoadInterstitialAd(InterstitialAdNetwork.AudienceNetwork, AdPlacement.Default);
        }
    }

    public static void ShowBanner()
    {
        Advertising.ShowBannerAd(BannerAdNetwork.AudienceNetwork, BannerAdPosition.Top, BannerAdSize.SmartBanner);
    }

    public static void HideBanner()
    {
        Advertising.HideBannerAd(BannerAdNetwork.AudienceNetwork, AdPlacement.Default);
    }

    #region UnityAds_Methods

    public void InitializeUnityAds()
    {
        // Unity Ads is initialized only on platforms that support it.
        if (Advertisement.isSupported)
        {
            Advertisement.Initialize(AndroidUnityIDLoc);
        }
    }

    public void InitializevungleAds()
    {
        Debug.Log("gameidf" + AndroidvungleIDLoc);

        Vungle.init(AndroidvungleIDLoc);
    }

    public static void showvungleAds()
    {
        Debug.Log("gameidP" + Androidvungleplacement);

        Vungle.playAd(Androidvungleplacement);
    }

    public static void ShowUnityAd()
    {
        // Shows an ad only if one is ready; otherwise the call does nothing.
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
    }
    #endregion
    public static void showFb()
    {
        Advertising.ShowInterstitialAd(InterstitialAdNetwork.AudienceNetwork, AdPlacement.Default);
    }

    public static void RateUs()
    {
        // The store page opens only while the exit dialog is not enabled, using the package id
        // saved in Start.
        if (!GameManager.Instance.b_ExitDialogEnable)
        {
            Application.OpenURL("market://details?id=" + GooglePackageLoc);
        }
    }

}
