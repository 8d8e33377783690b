/*
 * Shows a rate-us popup over a half-transparent blocking overlay while the IsWeRated preference is
 * 0 and the network is reachable. The rate button sets it to 1 so the popup never shows again; the
 * later button only hides it.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class RateUsScript : MonoBehaviour 
{
    public static RateUsScript instance;

    public Image blackTexture;
    public GameObject rateUsPopUp;

    #region Singleton
    void Awake ()
    {
        // The most recently awakened instance becomes the shared one.
        instance = this;
    }
    #endregion

    public void ShowRateUs () 
    {
        if (PlayerPrefs.GetInt("IsWeRated") == 0 && Application.internetReachability != NetworkReachability.NotReachable) {
            blackTexture.raycastTarget = true;
            blackTexture.DOColor(new Color(1, 1, 1, 0.5f), 0.5f);
            rateUsPopUp.SetActive(true);
        }
    }

    void HideRateUs () 
    {
        blackTexture.raycastTarget = false;
        blackTexture.DOColor(new Color(1, 1, 1, 0), 0.5f);
        rateUsPopUp.SetActive(false);
    }

    public void rateUsButton ()
    {
        PlayerPrefs.SetInt("IsWeRated", 1);
        TsAdsManager.RateUs();
        HideRateUs();
    }

    public void WillRateUsLaterButton ()
    {
        HideRateUs();
    }
}
