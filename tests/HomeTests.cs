/*
 * Checks the home scene (scene 0): its fade-in and fade-out, the volume prefs it seeds or applies,
 * the background music that carries into scene 1, the ad setup, the exit prompt and the rate link.
 */
using UnityEngine;
using Xunit;

public class HomeTests : GameTest
{
    [Fact]
    public void FirstLaunchSeedsVolumesKeepsMusicAndFadesIn()
    {
        Boot();
        Run("wait 0.5");
        // Half a second in, the fade overlay's alpha is between 0.4 and 0.8; by 1.5 s it has
        // reached 0.
        Assert.True(GUI.lastDrawnColor.a > 0.4f && GUI.lastDrawnColor.a < 0.8f);
        Run("wait 1");
        Assert.Equal(0f, GUI.lastDrawnColor.a);
        // With an empty prefs file, music volume is seeded to 0.5 and sound volume to 1.
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("currentMusicVolume"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("currentSoundVolume"));
        var music = Find<AudioSource>("bgMusic");
        Assert.True(music.isPlaying);
        Assert.Equal(0.5f, music.volume);
        Run("click PlayButton", "wait 2");
        Assert.Equal(1, Engine.CurrentScene);
        // The same AudioSource object is found in scene 1, so the music is carried across the
        // scene load and keeps playing.
        Assert.Same(music, Find<AudioSource>("bgMusic"));
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void SavedVolumesAreKept()
    {
        Boot("currentMusicVolume float 0.2", "currentSoundVolume float 0.3");
        Run("wait 0.1");
        Assert.Equal(0.2f, Find<AudioSource>("bgMusic").volume);
        Assert.Equal(0.3f, AudioListener.volume);
    }

    [Fact]
    public void AdsAreSetUpOnceAcrossHomeVisits()
    {
        Boot();
        Run("wait 0.1");
        Assert.Contains("[ads] banner shown at Top", Output);
        Assert.Contains("[ads] unity ads initialised", Output);
        Assert.Contains("[ads] vungle initialised", Output);
        Assert.Contains("[ads] interstitial loaded", Output);
        Run("click PlayButton", "wait 2", "key Escape", "wait 0.5");
        Assert.Equal(0, Engine.CurrentScene);
        // Coming back home with Escape does not set the ad networks up again: each setup line is
        // printed once.
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(Output, "vungle initialised"));
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(Output, "unity ads initialised"));
    }

    [Fact]
    public void ExitPromptHidesTheMenuAndNoRestoresIt()
    {
        Boot();
        Run("wait 0.1", "key Escape");
        // The exit prompt hides the menu buttons; No brings Play and Privacy back, and Yes prints
        // [quit].
        Assert.True(Find("ExitPopBg") != null);
        Assert.Null(Find("PlayButton"));
        Assert.Null(Find("RateButton"));
        Assert.Null(Find("PrivacyButton"));
        Run("click NoButton");
        Assert.Null(Find("ExitPopBg"));
        Assert.NotNull(Find("PlayButton"));
        Assert.NotNull(Find("PrivacyButton"));
        Run("key Escape", "click YesButton");
        Assert.Contains("[quit]", Output);
    }

    [Fact]
    public void EscapeDoesNothingWhileThePrivacyPageIsOpen()
    {
        Boot();
        Run("wait 0.1", "click PrivacyButton", "key Escape");
        Assert.Null(Find("ExitPopBg"));
        Assert.NotNull(Find("PlayButton"));
    }

    [Fact]
    public void RateOpensTheStorePage()
    {
        Boot();
        Run("wait 0.1", "click RateButton");
        Assert.Contains("[url] market://details?id=com.example.laundryshop", Output);
    }

    [Fact]
    public void PlayFadesOutThenLoadsTheSelectionScene()
    {
        Boot();
        Run("wait 1.5", "click PlayButton");
        // Play starts the particle and a fade-out: 0.5 s later the scene is still 0 with the
        // overlay alpha above 0.3, and 0.5 s after that scene 1 is loaded.
        Assert.True(Find<ParticleSystem>("PlayParticle").isPlaying);
        Run("wait 0.5");
        Assert.Equal(0, Engine.CurrentScene);
        Assert.True(GUI.lastDrawnColor.a > 0.3f);
        Run("wait 0.5");
        Assert.Equal(1, Engine.CurrentScene);
    }
}
