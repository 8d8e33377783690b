/*
 * Counts the level time down from SelectionScene.TotalLevelTime while the game is Playing or in a
 * MiniGame and shows it as m:ss in the first child's Text. It turns on the alarm sound once the
 * remaining time drops below alarmAfterPercentage percent of the total, and sets the game state to
 * End when the time runs out.
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneTimeManager : MonoBehaviour
{
    //time percentage
    public float alarmAfterPercentage;

    // Texts
    private Text timeTextPlace;

    // Time
    private int timeUsedInThisScene;
    private float minutes, seconds;
    [HideInInspector]
    public float timeRemaining;

    // Sound
    [Header("Sounds")]
    public AudioSource soundSource;

    private GamePlay gamePlay;

    private bool stop;
    void Start()
    {
        gamePlay = FindObjectOfType<GamePlay>();
        timeTextPlace = transform.GetChild(0).GetComponent<Text>();

        timeUsedInThisScene = SelectionScene.TotalLevelTime;
        timeRemaining = timeUsedInThisScene;
    }

    void Update()
    {
        if (!stop)
        {
            if (gamePlay.GameStates == GameState.Playing || gamePlay.GameStates == GameState.MiniGame)
            {
                timeRemaining -= Time.deltaTime;
                minutes = Mathf.Floor(timeRemaining / 60);
                // For 75.4 seconds left this gives 1 and 15.4, shown as "1:15"; seconds over 59
                // are capped so the display never rounds up to "60".
                seconds = timeRemaining % 60;
                if (seconds > 59)
                {
                    seconds = 59;
                }
                if (minutes < 0)
                {
                    minutes = 0;
                    seconds = 0;
                }

                // Time show
                timeTextPlace.text = string.Format("{0:0}:{1:00}", minutes, seconds);
                if (timeRemaining > 0)
                {
                    // With 120 seconds and 25 percent the alarm starts once fewer than 30 seconds
                    // are left.
                    if (timeRemaining < (timeUsedInThisScene / 100f) * alarmAfterPercentage)
                    {
                        soundSource.enabled = true;
                    }
                }
                else
                {
                    gamePlay.GameStates = GameState.End;
                    soundSource.enabled = false;
                    // stop keeps the timer from running again after the end.
                    stop = true;
                }
            }
            else if (gamePlay.GameStates == GameState.Pause)
            {
                soundSource.enabled = false;
            }
        }
    }

}
