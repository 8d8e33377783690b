/*
 * Keeps one background music object alive across scene loads and applies the saved music and sound
 * volumes, writing defaults of 0.5 and 1.0 on first run.
 */
using UnityEngine;

public class MainScene : MonoBehaviour
{
    public static GameObject bgMusic;
    private void Awake()
    {
        // Removes the copy kept from an earlier load before Start finds and keeps this scene's
        // own.
        if(bgMusic != null)
        {
            DestroyImmediate(bgMusic);
        }
    }
    void Start()
    {
        if (!PlayerPrefs.HasKey("currentMusicVolume"))
        {
            PlayerPrefs.SetFloat("currentMusicVolume", 0.5f);
            PlayerPrefs.SetFloat("currentSoundVolume", 1.0f);
        }

        bgMusic = GameObject.Find("bgMusic");
        DontDestroyOnLoad(bgMusic);
        bgMusic.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("currentMusicVolume");
        AudioListener.volume = PlayerPrefs.GetFloat("currentSoundVolume");
    }

    public void RateUs()
    {
        TsAdsManager.RateUs();
    }
}
