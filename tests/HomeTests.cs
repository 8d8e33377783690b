using UnityEngine;
using Xunit;

public class HomeTests : GameTest
{
    [Fact]
    public void FirstLaunchSeedsVolumesAndKeepsMusicPlaying()
    {
        Boot();
        Run("wait 1");
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("currentMusicVolume"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("currentSoundVolume"));
        var music = Find<AudioSource>("bgMusic");
        Assert.True(music.isPlaying);
        Assert.Equal(0.5f, music.volume);
        Run("click PlayButton", "wait 2");
        Assert.Equal(1, Engine.CurrentScene);
        Assert.Same(music, Find<AudioSource>("bgMusic"));
        Assert.True(music.isPlaying);
    }
}
