/*
 * Runs an ironing mini game in which the player drags the chosen iron over crease sprites, and
 * each frame of overlap fades a crease until it is gone. Enabling the object copies the creases
 * into a working list, switches the game state to MiniGame and hides the pause button; Start then
 * picks the iron and its power from the saved iron index. Update sends mouse down, up and held to
 * the grab, release and drag handlers, which share the selected iron, its start position and the
 * grab offset. Clearing the last crease releases the iron and disables the object, and OnDisable
 * restores the previous state, crease colours and loading bar.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class IronMiniGame : MonoBehaviour
{
    [Header("For Instructor")]
    public InstructorScript myEventInstructor;

    [Header("For The Creases")]
    public SpriteRenderer[] arrayOfTotalCreases = new SpriteRenderer[0];
    /// <summary>
    /// Working copy of the creases still to clear; it is filled from arrayOfTotalCreases on each
    /// enable and emptied on disable, so clearing a crease only removes it from this list.
    /// </summary>
    List<SpriteRenderer> arrayOfCreases = new List<SpriteRenderer>();
    public GameObject[] arrayOfIrons = new GameObject[3];
    private GameObject currentIron;

    /// <summary>
    /// Alpha taken from a crease per frame of overlap, indexed like arrayOfIrons; a crease starting
    /// white at alpha 1 with power 0.05 clears after 20 frames.
    /// </summary>
    public float[] arrayOfIronPower = new float[3];
    private float currentPower;
    private Vector3 ironOriginalPlace;
    
    [Header("For LoadingBar")]
    public GameObject loadingBarBg;
    public Image loadingBarFill;

    [Header("Sounds")]
    public AudioSource ironSound;
    /// <summary>
    /// Static, so other scripts can tell whether a mini game is running; Update ignores input while
    /// it is false.
    /// </summary>
    public static bool isMiniGameOn = false;
    private void OnEnable()
    {
        Debug.Log("Mini game is Activated");
        isMiniGameOn = true;
        transform.localScale = Vector3.one;

        for (int i = 0; i < arrayOfTotalCreases.Length; i++)
        {
            arrayOfCreases.Add(arrayOfTotalCreases[i]);
        }

        loadingBarBg.SetActive(true);
        // Saved here and written back in OnDisable, so leaving the mini game returns to whichever
        // state was active before it.
        previousGameState = GamePlay.instance.GameStates;
        GamePlay.instance.GameStates = GameState.MiniGame;
        MainScript.instance.pauseButton.SetActive(false);
    }
    // Start is called before the first frame update
    void Start()
    {
        myCamera = Camera.main;
        // The saved index selects both the iron object and its power, so both arrays need an entry
        // at that index.
        currentIron = arrayOfIrons[PlayerPrefs.GetInt("IronObject")];
        currentIron.SetActive(true);
        smokePS = currentIron.transform.GetChild(0).GetComponent<ParticleSystem>();
        currentPower = arrayOfIronPower[PlayerPrefs.GetInt("IronObject")];
        ironOriginalPlace = currentIron.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if(isMiniGameOn)
        {
            if (Input.GetMouseButtonDown(0))
            {
                OnTouchBegin();

            }
            else if (Input.GetMouseButtonUp(0))
            {
                OnTouchEnded();
            }
            else if (Input.GetMouseButton(0))
            {
                OnTouchMoved();
            }
        }        
    }

    Camera myCamera;
    Vector3 location;
    
    GameObject selectedItem;
    bool stop;
    Vector3 previousPosition;
    private Vector3 offset, curScreenPoint, curPosition;

    ParticleSystem smokePS;
    GameState previousGameState;
    void OnTouchBegin()
    {
        location = myCamera.ScreenToWorldPoint(Input.mousePosition);
        // Puts the point at this object's depth so the camera's depth does not fail the bounds
        // check.
        location.z = transform.position.z;
        // Blocks a new grab while one is active.
        if (!stop)
        {
            if (currentIron.GetComponent<SpriteRenderer>().bounds.Contains(location))
            {
                SoundManager.instance.PlayEffect(SoundManager.instance.buttonClick);
                selectedItem = currentIron;
                previousPosition = selectedItem.transform.position;

                stop = true;

                // Lifts the iron and its children 100 sorting steps above the scene while held;
                // OnTouchEnded takes the same 100 back, so the two must stay paired.
                SpriteRenderer[] childSprites = selectedItem.GetComponentsInChildren<SpriteRenderer>();
                foreach (SpriteRenderer eachSpr in childSprites)
                {
                    eachSpr.sortingOrder = eachSpr.sortingOrder + 100;
                }

                // Keeps the gap between the iron and the touch point, so dragging does not snap
                // the iron's pivot to the pointer.
                offset = selectedItem.transform.position - myCamera.ScreenToWorldPoint(
                    new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
            }
        }
    }

    void OnTouchMoved()
    {
        if (selectedItem != null)
        {
            curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
            curPosition = myCamera.ScreenToWorldPoint(curScreenPoint) + offset;
            selectedItem.transform.position = curPosition;

            // Walks the creases from the end, so removing one does not make the next one skip this
            // frame.
            for (int i = arrayOfCreases.Count - 1; i >= 0; i--)
            {
                SpriteRenderer sr = arrayOfCreases[i];
                if (sr.bounds.Intersects(selectedItem.GetComponent<BoxCollider2D>().bounds))
                {
                    if(!smokePS.isPlaying)
                    {
                        smokePS.Play();
                    }
                    if(!ironSound.isPlaying)
                    {
                        ironSound.Play();
                    }

                    // Each overlapping frame takes currentPower from the alpha and keeps the
                    // colour white.
                    sr.color = new Color(1, 1, 1, sr.color.a- currentPower);

                    if (sr.color.a <= 0)
                    {
                        arrayOfCreases.Remove(sr);
                        // Each cleared crease adds 0.2, so five creases fill the bar to 1.
                        loadingBarFill.fillAmount += 0.2f;
                        if (arrayOfCreases.Count == 0)
                        {
                            Debug.Log("Mini Game Completed");
                            // Lets go of the iron, so the next run starts with nothing held.
                            OnTouchEnded();
                            gameObject.SetActive(false);
                        }
                    }                    
                }
            }
        }
    }

    void OnTouchEnded()
    {
        if (selectedItem != null)
        {
            SoundManager.instance.StopLoop();
            smokePS.Stop();
            ironSound.Stop();

            SpriteRenderer[] childSprites= selectedItem.GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer eachSpr in childSprites)
            {
                eachSpr.sortingOrder = eachSpr.sortingOrder - 100;
            }

            // Releasing always puts the iron back where it was grabbed.
            selectedItem.transform.position = previousPosition;
            selectedItem = null;
            stop = false;
        }
    }

    private void OnDisable()
    {
        Debug.Log("Mini game is Dis-activated");
        isMiniGameOn = false;
        myEventInstructor.SendToNextLocation();
        GamePlay.instance.GameStates = previousGameState;
        arrayOfCreases.Clear();
        currentIron.transform.position = ironOriginalPlace;

        for (int i = 0; i < arrayOfTotalCreases.Length; i++)
        {
            // Resets alpha to 1 so creases faded in this run show again next time.
            arrayOfTotalCreases[i].color = Color.white;
        }

        loadingBarBg.SetActive(false);
        loadingBarFill.fillAmount = 0;
        MainScript.instance.pauseButton.SetActive(true);
    }
}
