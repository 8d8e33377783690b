using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads scenes by index. A level button sets showVideoAd before loading the gameplay, so that
/// load shows a Unity video ad first; the flag is then cleared.
/// </summary>
public static class LoadingScene
{
    public static bool showVideoAd;

    public static void LoadScene(int sceneIndex)
    {
        if (showVideoAd)
        {
            showVideoAd = false;
            TsAdsManager.ShowUnityAd();
        }
        SceneManager.LoadScene(sceneIndex);
    }
}
