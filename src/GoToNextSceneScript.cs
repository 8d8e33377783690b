/*
 * Makes its Button play a particle effect, fade the screen out and then load the scene at
 * sceneNumber.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class GoToNextSceneScript : MonoBehaviour
{


    [Header("Next Scene Script")]
    public int sceneNumber;
    public bool showAdmobInterstitial, showUnityInterstitial;
    public ParticleSystem hit;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() => { GoToNextScene(); });
    }

    void GoToNextScene()
    {
        hit.Play();
        StartCoroutine(NextScene());
    }

    IEnumerator NextScene()
    {
        ScreenFader.instance.sceneLoaded(1);
        // Waits FadingSpeed seconds of unscaled time, so the load happens even if the time scale
        // is zero.
        yield return new WaitForSecondsRealtime(ScreenFader.instance.FadingSpeed);
        LoadingScene.LoadScene(sceneNumber);
    }
}
