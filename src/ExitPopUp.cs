/*
 * Runs an exit confirmation for the main page: pressing Escape shows the pop-up and a black
 * overlay and hides the main-page play, rate and pp objects; YesButton quits the application, and
 * NoButton hides the pop-up and overlay and brings those objects back. Start hides the pop-up and
 * overlay at launch, so both stay closed until Escape is pressed.
 */
using UnityEngine;

public class ExitPopUp : MonoBehaviour
{

    public GameObject ExitPopBg;
    public GameObject playOfMainPage;
    public GameObject rateOfMainPage;
    public GameObject ppOfMainPage;
    public GameObject pp_Page;
    public GameObject blackTexture;

    // Sound
    public AudioSource buttonAudioSource;
    public AudioClip buttonClickSound;

    void Start()
    {
        ExitPopBg.SetActive(false);
        blackTexture.SetActive(false);
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            // Opens only while neither the pop-up nor pp_Page is showing, so holding Escape over
            // several frames does not run these steps again.
            if (!ExitPopBg.activeSelf && !pp_Page.activeSelf)
            {
                Debug.Log("Exit Button Pressed");
                ExitPopBg.SetActive(true);
                blackTexture.SetActive(true);

                // The three main-page objects are optional; unassigned ones are skipped here and
                // in NoButton.
                if (playOfMainPage != null)
                {
                    playOfMainPage.SetActive(false);
                }

                if (rateOfMainPage != null)
                {
                    rateOfMainPage.SetActive(false);
                }

                if (ppOfMainPage != null)
                {
                    ppOfMainPage.SetActive(false);
                }
            }

        }
    }

    public void YesButton()
    {
        buttonAudioSource.PlayOneShot(buttonClickSound);
        Application.Quit();
    }

    public void NoButton()
    {
        buttonAudioSource.PlayOneShot(buttonClickSound);
        ExitPopBg.SetActive(false);
        blackTexture.SetActive(false);

        if (playOfMainPage != null)
        {
            playOfMainPage.SetActive(true);
        }

        if (rateOfMainPage != null)
        {
            rateOfMainPage.SetActive(true);
        }

        if (ppOfMainPage != null)
        {
            ppOfMainPage.SetActive(true);
        }
    }

}
