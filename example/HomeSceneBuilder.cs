/*
 * Builds the home scene in code: a camera, MainScene, looping background music, ad manager IDs, an
 * image loader, a fader, and a canvas. The canvas holds the play button, which loads scene 1
 * through GoToNextSceneScript, a rate button, and a privacy page toggled by two lambdas. The exit
 * pop-up gets references to these buttons and the privacy page so it can work with them.
 */
using System;
using UnityEngine;
using static SceneKit;

/// <summary>Scene 0, home: music, ads, promo-image loader, fader, exit prompt, play and rate.</summary>
public static class HomeSceneBuilder
{
    public static void Build()
    {
        MainCamera();
        var main = Add<MainScene>(Obj("MainScene"));
        var music = Sound(Obj("bgMusic"), "bgMusicClip");
        music.loop = true;
        music.playOnAwake = true;

        var ads = Add<TsAdsManager>(Obj("TsAdsManager"));
        ads.PSUnityID = "unity-game-1";
        ads.PSVungleAd = "vungle-app-1";
        ads.PSPlacementID = "vungle-placement-1";
        ads.GooglePackage = "com.example.laundryshop";

        var loader = Add<LoadImage>(Obj("LoadImage"));
        // An unset or empty AD_SERVER environment variable falls back to the fixed default
        // address.
        loader.adServer = Environment.GetEnvironmentVariable("AD_SERVER") is string s && s != "" ? s : "http://127.0.0.1:8089";

        Add<ScreenFader>(Obj("ScreenFader")).FadingTexture = new Texture2D(4, 4) { name = "black" };

        var canvas = Obj("Canvas");
        var play = Btn("PlayButton", canvas.transform);
        var next = Add<GoToNextSceneScript>(play.gameObject);
        next.sceneNumber = 1;
        next.hit = Add<ParticleSystem>(Obj("PlayParticle", play.transform));
        var rate = Btn("RateButton", canvas.transform, main.RateUs);
        var privacyPage = Inactive(Obj("PrivacyPage", canvas.transform));
        // The privacy page starts inactive; this button shows it and its CloseButton hides it
        // again.
        var privacy = Btn("PrivacyButton", canvas.transform, () => privacyPage.SetActive(true));
        Btn("CloseButton", privacyPage.transform, () => privacyPage.SetActive(false));

        var exit = Add<ExitPopUp>(Obj("ExitPopUp", canvas.transform));
        exit.ExitPopBg = Obj("ExitPopBg", exit.transform);
        exit.blackTexture = Obj("BlackTexture", exit.transform);
        exit.playOfMainPage = play.gameObject;
        exit.rateOfMainPage = rate.gameObject;
        exit.ppOfMainPage = privacy.gameObject;
        exit.pp_Page = privacyPage;
        exit.buttonAudioSource = Sound(exit.gameObject);
        exit.buttonClickSound = Clip("buttonClick");
        Btn("YesButton", exit.ExitPopBg.transform, exit.YesButton);
        Btn("NoButton", exit.ExitPopBg.transform, exit.NoButton);
    }
}
