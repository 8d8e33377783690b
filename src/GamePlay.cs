/*
 * Runs a round's flow by state: setting GameStates to Start opens the starting page, filled with
 * the level, customer count, time limit and target cash from SelectionScene, and setting it to End
 * compares MainScript's earned cash with that target to run the win or lose sequence. The page
 * steps run as coroutines that hide the top bar, play the popup sound and show a page held by
 * MainScript. Winning also plays a dance, banks the round's coins in PlayerPrefs, marks the level
 * done, then shows an image, a rating prompt or an ad.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;



public class GamePlay : MonoBehaviour
{

    /// <summary>
    /// Set in Awake, so Start and other scripts reach this component through it.
    /// </summary>
    public static GamePlay instance;
    private GameState gameStates;
    public GameState GameStates
    {
        get
        {
            return gameStates;
        }
        set
        {
            gameStates = value;
            // Only Start and End trigger work; other values are just stored. Setting Start again
            // starts another copy of the coroutine.
            switch (gameStates)
            {
                case GameState.Start:
                    StartCoroutine(StartingState());
                    break;
                case GameState.End:
                    EndingState();
                    break;
            }
        }
    }

    // Use this for initialization
    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        instance.GameStates = GameState.Start;
    }

    IEnumerator StartingState()
    {
        Debug.Log("------------- Game is in the starting state ---------------");
        yield return new WaitForSeconds(0.1f);
        MainScript.instance.topGUIBar.SetActive(false);
        MainScript.instance.blackTexture.DOColor(new Color(0, 0, 0, 0.5f), 0.5f);

        GameObject StartingPage = MainScript.instance.StartingPage;
        SoundManager.instance.PlayEffect(SoundManager.instance.popUpSound);
        StartingPage.SetActive(true);

        StartingPage.transform.Find("LevelText").GetComponent<Text>().text = SelectionScene.selectedLevelNumber + "";
        StartingPage.transform.Find("CustomerText").GetComponent<Text>().text = SelectionScene.numberOfCustomers + "";
        float timeRemaining = SelectionScene.TotalLevelTime;
        float minutes = Mathf.Floor(timeRemaining / 60);
        float seconds = timeRemaining % 60;
        // The "00" format rounds, so 59.7 seconds would print "0:60"; clamping to 59 shows "0:59".
        // For 125 seconds the page shows "2:05".
        if (seconds > 59) { seconds = 59; }
        if (minutes < 0)
        {
            minutes = 0;
            seconds = 0;
        }
        StartingPage.transform.Find("TimeText").GetComponent<Text>().text = string.Format("{0:0}:{1:00}", minutes, seconds);
        StartingPage.transform.Find("TargetScoreText").GetComponent<Text>().text = SelectionScene.TotalCashToEarn + "";
    }
    void EndingState()
    {
        Debug.Log("------------- Game is in the Ending state ---------------");

        int totalCashToEarn = SelectionScene.TotalCashToEarn;
        int totalCoinsEarned = MainScript.instance.TotalCoinsEarned;

        // Reaching the target exactly counts as a win, e.g. 300 earned against 300 required.
        if (totalCoinsEarned >= totalCashToEarn)
        {
            StartCoroutine(WinningState());
        }
        else
        {
            StartCoroutine(LosingState());
        }
    }
    IEnumerator LosingState()
    {
        Debug.Log("------------- Game is in the losing state ---------------");
        yield return new WaitForSeconds(0.1f);
        MainScript.instance.topGUIBar.SetActive(false);
        GameObject LosingPage = MainScript.instance.LosingPage;
        SoundManager.instance.PlayEffect(SoundManager.instance.popUpSound);
        LosingPage.SetActive(true);
        LosingPage.transform.DOScale(0.8f, 0.5f);
        TsAdsManager.showvungleAds();
    }
    IEnumerator WinningState()
    {
        Debug.Log("------------- Game is in the Winning state ---------------");
        // A player with no bucket skips the hide step instead of failing on a null reference.
        if(MainScript.instance.currentPlayer.GetComponent<LaundryGirlController>().myBucket != null)
        MainScript.instance.currentPlayer.GetComponent<LaundryGirlController>().myBucket.SetActive(false);
        MainScript.instance.currentPlayer.transform.rotation = Quaternion.Euler(MainScript.instance.currentPlayer.GetComponent<LaundryGirlController>().arrayOfRotations[1]);
        // The int overload of Random.Range excludes the upper bound, so this plays
        // "LevelCompleted_Dance1" or "LevelCompleted_Dance2".
        MainScript.instance.currentPlayer.GetComponent<Animator>().Play("LevelCompleted_Dance" + Random.Range(1, 3));
        yield return new WaitForSeconds(2);
        yield return new WaitForSeconds(0.1f);
        MainScript.instance.coinRainPS.Play();
        MainScript.instance.moneyRainPS.Play();
        MainScript.instance.topGUIBar.SetActive(false);

        // Adds the number shown in the coin counter to the saved total; int.Parse throws a
        // FormatException if that text is not a whole number.
        PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") + int.Parse(MainScript.instance.coinCountText.text));
        MainScript.instance.blackTexture.DOColor(new Color(0, 0, 0, 0.5f), 0.5f);


        GameObject WinningPage = MainScript.instance.WinningPage;
        WinningPage.SetActive(true);
        WinningPage.transform.Find("LevelText").GetComponent<Text>().text = SelectionScene.selectedLevelNumber + "";
        WinningPage.transform.Find("CustomerText").GetComponent<Text>().text = MainScript.instance.customerCountText.text;
        WinningPage.transform.Find("EarnedScoreText").GetComponent<Text>().text = MainScript.instance.TotalCoinsEarned + "";
        WinningPage.transform.Find("TotalCoinsText").GetComponent<Text>().text = PlayerPrefs.GetInt("coins") + "";

        SoundManager.instance.PlayEffect(SoundManager.instance.popUpSound);
        // Marks the level as completed by storing 1 under a key such as "Level3".
        PlayerPrefs.SetInt("Level" + SelectionScene.selectedLevelNumber, 1);

        // Level 1 shows the image from the scene's ShowImage; later levels show the rating prompt
        // until "IsWeRated" is non-zero (a missing key reads as 0), then an ad.
        if (SelectionScene.selectedLevelNumber == 1)
        {
            ShowImage aShowScript = FindObjectOfType<ShowImage>();
            aShowScript.showimage();
        }
        else
        {
            if (PlayerPrefs.GetInt("IsWeRated") == 0)
            {
                RateUsScript.instance.ShowRateUs();
            }
            else
            {
                TsAdsManager.ShowUnityAd();
            }
        }
    }
}
