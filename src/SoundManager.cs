using UnityEngine;

/// <summary>
/// Plays the gameplay scene's sound effects on this object's AudioSource, reached through the
/// static instance.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    public AudioClip popUpSound;
    public AudioClip buttonClick;
    public AudioClip[] arrayOfCheerUps = new AudioClip[0];

    private AudioSource audioSource;

    #region Singleton
    void Awake()
    {
        instance = this;
        audioSource = GetComponent<AudioSource>();
    }
    #endregion

    // Plays the clip once, over whatever the source is already playing.
    public void PlayEffect(AudioClip clip)
    {
        audioSource.PlayOneShot(clip);
    }

    // Stops whatever the source is playing.
    public void StopLoop()
    {
        audioSource.Stop();
    }
}
