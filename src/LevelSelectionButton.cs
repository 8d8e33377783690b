/*
 * Unlocks a level button from saved progress and, on click, copies that level's settings into
 * SelectionScene's static fields before loading scene 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectionButton : MonoBehaviour
{
    public string unlockButtonAt;
    public string levelNumber;

    [Header("Level Properties")]
    public int characterInScene;
    public int CoinsToEarnInScene;
    public int playingTimeInScene;
    public int numberOfOrders;

    void Start()
    {
        int unlockAvailability = PlayerPrefs.GetInt(unlockButtonAt);
        // A level is playable when its PlayerPrefs key holds 1 or no key name is set; otherwise no
        // click listener is added.
        if (unlockAvailability == 1 || unlockButtonAt == string.Empty)
        {
            GetComponent<Button>().interactable = true;
            GetComponent<Button>().onClick.AddListener(() => { GoToGamePlayScene(); });
        }
    }

    void GoToGamePlayScene()
    {
        // Disabled at once so repeated clicks start only one load.
        GetComponent<Button>().interactable = false;
        SelectionScene.selectedLevelNumber = int.Parse(levelNumber);
        SelectionScene.numberOfCustomers = characterInScene;
        SelectionScene.TotalCashToEarn = CoinsToEarnInScene;
        SelectionScene.TotalLevelTime = playingTimeInScene;
        SelectionScene.numberOfOrdersToServe = numberOfOrders;
        LoadingScene.showVideoAd = true;
        LoadingScene.LoadScene(2);
    }
}
