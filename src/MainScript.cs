/*
 * Drives the main play scene through the static instance: it moves the camera between two screens
 * and hands control to the nearest player, applies saved decoration choices, counts served
 * customers and coins, and handles the start, pause and navigation buttons. Coin awards run as
 * coroutines that count the coin label up one coin at a time; when every customer is served and no
 * count-up is still running, the last one to finish sets the game state to End. Pause stops time
 * by setting the time scale to 0, so every button that leaves the pause page sets it back to 1
 * first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class MainScript : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other scripts, such as the ironing mini game hiding the pause button, can
    /// reach this object.
    /// </summary>
    public static MainScript instance;
    [HideInInspector]public int tutorialOrder;
    public GameObject currentPlayer;
    private Camera myCamera;

    [Header("For Screen Transisence")]
    public GameObject goToDownButton;
    public GameObject goToUpButton;
    [Header("For Mini Games")]
    public GameObject ironMiniGame;
    public GameObject MiniGame1, MiniGame2;
    public GameObject tutorialObject;
    [HideInInspector]public int TotalCoinsEarned;

    [Header(" == For GUI == ")]
    public Image blackTexture;
    public GameObject StartingPage;
    public GameObject WinningPage,LosingPage,pausePage;
    
    [Space(10)] public Text customerCountText;
    public Text coinCountText,TimeCountText;
    private int customerServed;
    // Coin count-ups still running; the level ends only after the last of them.
    private int coinCountUps;
    [Header("For The Top GUI")]
    public GameObject topGUIBar;
    public GameObject pauseButton;

    [Header(" == For Item updation == ")]
    public SpriteRenderer ironSheetPlace;
    public Sprite[] arrayOfIronSheetTextures = new Sprite[0];

    [Space(10)] public SpriteRenderer[] arrayOfWalls;
    public Sprite[] arrayOfWallTextures = new Sprite[0];

    [Space(10)] public SpriteRenderer[] arrayOfWallSides;
    public Sprite[] arrayOfWallSideTextures = new Sprite[0];

    [Space(10)] public SpriteRenderer[] arrayOfGrounds;
    public Sprite[] arrayOfGroundTextures = new Sprite[0];
    
    [Space(10)] public SpriteRenderer mainServingTablePlace;
    public Sprite[] arrayOfMainServingTableTextures = new Sprite[0];

    public SpriteRenderer TableRightPlace;
    public Sprite[] arrayOfTableRightTextures = new Sprite[0];

    public SpriteRenderer IroningTablePlace;
    public Sprite[] arrayOfIroningTableTextures = new Sprite[0];

    [Space(10)] public SpriteRenderer IronObjectPlace;
    public Sprite[] arrayOfIronTextures = new Sprite[0];

    [Header(" == Sounds == ")]
    public AudioClip CoinsSound;
    public AudioClip wrongSound;

    [Header(" == Particle Systems == ")]
    public ParticleSystem coinToPoint;
    public ParticleSystem coinRainPS;
    public ParticleSystem moneyRainPS;
        
    void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        myCamera = Camera.main;
        // Fixed aspect ratio of 1.5 whatever the screen shape.
        myCamera.aspect = 1.5f;
        GetPlayerInsideTheCamera();
        ChangeDecoration();
    }

    public void GoToFirstScreen()
    {
        // The two screens sit 10 units apart vertically; each move picks the controlled player
        // again from those nearest the new camera position.
        myCamera.transform.position = new Vector3(0, 0, -10);
        goToDownButton.SetActive(true);
        goToUpButton.SetActive(false);

        GetPlayerInsideTheCamera();
        TsAdsManager.ShowBanner();
    }

    public void GoToSecondScreen()
    {
        myCamera.transform.position = new Vector3(0, -10, -10);
        goToDownButton.SetActive(false);
        goToUpButton.SetActive(true);

        GetPlayerInsideTheCamera();
        TsAdsManager.HideBanner();
    }

    public void OneMoreCustomerServed()
    {
        customerServed++;
        // Shows served against the level's total, for example 3 / 5.
        customerCountText.text = customerServed + " / " + SelectionScene.numberOfCustomers;
    }

    public void AddCoinsToMainCounter(int coinToAdd)
    {
        SoundManager.instance.PlayEffect(SoundManager.instance.arrayOfCheerUps[Random.Range(0, SoundManager.instance.arrayOfCheerUps.Length)]);

        coinToPoint.Play();
        StartCoroutine(AddCoins(coinToAdd));
    }
    IEnumerator AddCoins(int numberOfCoins)
    {
        // Counted before the first wait, so a count-up that finishes meanwhile sees this one
        // pending and does not end the level early.
        coinCountUps++;

        yield return new WaitForSeconds(0.01f);

        SoundManager.instance.PlayEffect(CoinsSound);
        // The running total is read back from the label for each coin, so count-ups that overlap
        // add to each other; the label must hold a plain integer, and StartTheGame sets it to "0".
        int currentCoins = int.Parse(coinCountText.text);
        for (int i = 0; i < numberOfCoins; i++)
        {
            currentCoins = int.Parse(coinCountText.text) + 1;
            coinCountText.text = currentCoins + string.Empty;
            yield return new WaitForSeconds(0.01f);            
        }
        // Holds the label's value when this count-up finishes, which includes coins from any
        // count-ups running alongside it.
        TotalCoinsEarned = currentCoins;
        Debug.Log("User Earned Coins Until Now" + currentCoins);
        coinCountUps--;

        // Example: with 5 customers, serving the fifth and awarding its coins starts a count-up,
        // and End is set only once customerServed is 5 and that count-up has finished.
        if(SelectionScene.numberOfCustomers == customerServed && coinCountUps == 0 && GamePlay.instance.GameStates != GameState.End)
        {
            GamePlay.instance.GameStates = GameState.End;
        }
    }

    void GetPlayerInsideTheCamera()
    {
        // Sets the previously controlled player's instructor to stop before the new pick.
        if (currentPlayer != null)
        {
            currentPlayer.GetComponent<PlayerAStar>().myEventInstructor.stop = true;
        }

        GameObject[] playerObj = GameObject.FindGameObjectsWithTag("Player");

        // Only players closer than 100 units can win; if none is, pos stays 0 and the first one
        // found is used.
        float minDistance = 100;
        int pos = 0;

        for (int i = 0; i < playerObj.Length; i++)
        {
            if (Vector3.Distance(playerObj[i].transform.position, myCamera.transform.position) < minDistance)
            {
                minDistance = Vector3.Distance(playerObj[i].transform.position, myCamera.transform.position);
                pos = i;
            }
        }
        currentPlayer = playerObj[pos];
        currentPlayer.GetComponent<PlayerAStar>().myEventInstructor.stop = false;
        print(currentPlayer.name + " is at our control.");
    }

    void ChangeDecoration()
    {
        for(int i = 0;i < arrayOfWalls.Length; i++)
        {
            // Each saved index picks a sprite from its array; wall sides reuse the wall index and
            // the three table sprites below share the table index, so those arrays must line up.
            arrayOfWalls[i].sprite = arrayOfWallTextures[PlayerPrefs.GetInt("selectedWallTexture")];
        }

        for (int i = 0; i < arrayOfWallSides.Length; i++)
        {
            arrayOfWallSides[i].sprite = arrayOfWallSideTextures[PlayerPrefs.GetInt("selectedWallTexture")];
        }

        for (int i = 0; i < arrayOfGrounds.Length; i++)
        {
            arrayOfGrounds[i].sprite = arrayOfGroundTextures[PlayerPrefs.GetInt("selectedFloorNumber")];
        }

        ironSheetPlace.sprite = arrayOfIronSheetTextures[PlayerPrefs.GetInt("selectIronSheetNumber")];

        mainServingTablePlace.sprite = arrayOfMainServingTableTextures[PlayerPrefs.GetInt("selectedTableNumber")];
        TableRightPlace.sprite = arrayOfTableRightTextures[PlayerPrefs.GetInt("selectedTableNumber")];
        IroningTablePlace.sprite = arrayOfIroningTableTextures[PlayerPrefs.GetInt("selectedTableNumber")];
        IronObjectPlace.sprite = arrayOfIronTextures[PlayerPrefs.GetInt("IronObject")];
    }

    public void StartTheGame()
    {
        blackTexture.DOColor(new Color(0, 0, 0, 0), 0.5f);
        // The level state and labels are set only once the starting page has finished its
        // half-second slide away.
        StartingPage.transform.DOLocalMoveY(592,0.5f).SetEase(Ease.OutBounce).OnComplete(() =>
        {
            GamePlay.instance.GameStates = GameState.Playing;
            // The coin label is reset to 0 here, which AddCoins relies on when it parses it.
            customerCountText.text = SelectionScene.numberOfCustomers + "";
            coinCountText.text = "0";
            topGUIBar.SetActive(true);
            // Only level 1 shows the tutorial.
            if(SelectionScene.selectedLevelNumber == 1)
            {
                tutorialObject.SetActive(true);
            }
        });
    }

    public void PauseButton()
    {
        blackTexture.DOColor(new Color(1, 1, 1, 0.5f), 0.5f);
        pausePage.SetActive(true);        
        Slider music = pausePage.transform.Find("MusicSlider").GetComponent<Slider>();
        Slider sound = pausePage.transform.Find("SoundSlider").GetComponent<Slider>();

        // Sliders are loaded from the saved volumes so the pause page shows the current settings.
        music.value = PlayerPrefs.GetFloat("currentMusicVolume");
        sound.value = PlayerPrefs.GetFloat("currentSoundVolume");
        
        GamePlay.instance.GameStates = GameState.Pause;
        // Time scale 0 halts scaled time, including WaitForSeconds in the coin count-ups, until
        // ResumeButton sets it back to 1.
        Time.timeScale = 0.0f;
    }

    public void ResumeButton()
    {
        Time.timeScale = 1.0f;
        blackTexture.DOColor(new Color(1, 1, 1, 0), 0.5f);
        pausePage.SetActive(false);
        GamePlay.instance.GameStates = GameState.Playing;
    }

    public void RateUsButton()
    {
        Time.timeScale = 1.0f;
        TsAdsManager.RateUs();
    }

    public void HomeButton()
    {
        // Each navigation button resets time scale first, since it is global and would otherwise
        // carry the pause into the loaded scene.
        Time.timeScale = 1.0f;
        LoadingScene.LoadScene(0);
    }

    public void OnMusicValueChange(float value)
    {
        // Needs MainScene to have stored bgMusic; the value is also saved so later scene loads
        // apply it.
        MainScene.bgMusic.GetComponent<AudioSource>().volume = value;
        PlayerPrefs.SetFloat("currentMusicVolume", value);
    }

    public void OnSoundValueChange(float value)
    {
        // AudioListener.volume scales all sound output, so this slider sets the game's overall
        // volume.
        AudioListener.volume = value;
        PlayerPrefs.SetFloat("currentSoundVolume", value);
    }

    public void ReplayThisLevel()
    {
        Time.timeScale = 1.0f;
        LoadingScene.LoadScene(2);
    }

    public void GoToSelectionSceneButton()
    {
        Time.timeScale = 1.0f;
        LoadingScene.LoadScene(1);
    }
}
