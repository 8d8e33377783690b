/*
 * Runs an iron-cleaning mini game as a fixed sequence of drag-and-drop steps driven by mouse input
 * while the main game is paused. Each ingredient in arrayOfObjectsToPutOnBowl is dragged into the
 * bowl, in any order, and plays a pour animation. The spoon is then held over the mixture until a
 * loading bar fills. The sponge is dipped in the mixture and rubbed on the iron, and finally the
 * towel wipes the paste off. OnTouchBegin picks a tool and OnTouchMoved drags it, with both
 * choosing the active step by the same checks in the same order. The fields stop, selectedItem and
 * previousPosition are shared between the touch handlers and the tween callbacks that finish each
 * step.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MiniGame_IronRepairing : MonoBehaviour {

    /// <summary>
    /// Used only in OnDisable, which hides its number containers and clears its two lists.
    /// </summary>
    public InstructorScript myEventInstructor;

    /// <summary>
    /// Its sprite bounds are the drop target for ingredients. Children named "PowderLayer",
    /// "mixtureLayer", "ToothPasteLayer" and "Front" are looked up by name and must exist.
    /// </summary>
    public GameObject mainBowl;

    [Header("For Mixture")]
    public GameObject spoonObject;
    /// <summary>
    /// Stays hidden until the spoon first touches it. Its bounds are also where the sponge must be
    /// dragged to be dipped.
    /// </summary>
    public SpriteRenderer mixtureRenderer;
    /// <summary>
    /// The done flags become true in the order mixture, sponge, towel. Together with the ingredient
    /// count they decide which tool the touch handlers act on.
    /// </summary>
    bool isMixtureDone;
    /// <summary>
    /// Needs at least four frames, which are chosen by the loading bar thresholds in OnTouchMoved.
    /// </summary>
    public Sprite[] arrayOfMixtureFrames = new Sprite[0];

    [Header("For Spoong Working")]
    public GameObject spongObject;
    /// <summary>
    /// Children named "PasteOnIron" and "Rust" are looked up by name during the sponge and towel
    /// steps.
    /// </summary>
    public SpriteRenderer ironRenderer;
    bool isSpongeDone;
    /// <summary>
    /// Splits the sponge step into a dipping half and a rubbing half. It is set only when the
    /// sponge enters the mixture and is not cleared on release, so a re-grabbed sponge goes
    /// straight to the iron stage.
    /// </summary>
    bool isSpongeDipped;

    [Header("For Towel Working")]
    public GameObject towelObject;
    [Space(10)]
    public Sprite[] arrayOfVinegerFrames = new Sprite[0];
    bool isTowelDone;

    [Space(10)]
    public GameObject loadingBarBg;
    /// <summary>
    /// Mixing progress from 0 to 1. Its background is shown only once every ingredient is in the
    /// bowl.
    /// </summary>
    public Image loadingBarFill;

    [Space(10)]
    public GameObject indicator;

    /// <summary>
    /// Update polls input only while this is true. OnEnable sets it and OnDisable clears it.
    /// </summary>
    public bool isMiniGameOn;

    /// <summary>
    /// Ingredients still to pour. Each one is removed when its pour animation ends, and an empty
    /// list starts the spoon step.
    /// </summary>
    public List<GameObject> arrayOfObjectsToPutOnBowl = new List<GameObject>();

    Camera myCamera;
    Vector3 location;
    /// <summary>
    /// The object being dragged. It is cleared as soon as a tool reaches its goal, so later moves
    /// and the release ignore it while its animation runs.
    /// </summary>
    GameObject selectedItem;
    /// <summary>
    /// True from the moment an item is picked until its return animation lands. It blocks
    /// OnTouchBegin, so previousPosition, which the completion callbacks read later, cannot be
    /// overwritten in between.
    /// </summary>
    private bool stop = false;
    /// <summary>
    /// World position of the picked item at pick time. Cancelled drags snap back here, and finished
    /// tools jump back here before sliding away.
    /// </summary>
    Vector3 previousPosition = Vector3.zero;
    /// <summary>
    /// Difference between the item and the touch point, so the item keeps its grab point instead of
    /// jumping under the pointer.
    /// </summary>
    private Vector3 offset;
    private Vector3 curScreenPoint;
    private Vector3 curPosition;
    /// <summary>
    /// Saved in OnEnable and restored in OnDisable, so the pause is undone to whatever state the
    /// game had before.
    /// </summary>
    private GameState previousGameState;

    private void OnEnable() {
        Debug.Log("Mini game is Activated");
        myCamera = Camera.main;
        isMiniGameOn = true;
        transform.localScale = Vector3.one;
        MainScript.instance.topGUIBar.SetActive(false);
        // Centres the mini game on the camera's x and y while keeping its own depth, so it appears
        // in the current view wherever the camera is.
        transform.position = new Vector3(myCamera.transform.position.x, myCamera.transform.position.y, transform.position.z);
        // The state must be read before it is overwritten with Pause on the next line.
        previousGameState = GamePlay.instance.GameStates;
        GamePlay.instance.GameStates = GameState.Pause;
    }
    // Use this for initialization
    void Start() {
        myCamera = Camera.main;

        // Gives each ingredient a pulsing cue. The scale drops by 0.05 over 0.5 s and then
        // restarts forever, for example 1 to 0.95. Picking pauses the pulse and a cancelled drag
        // restarts it.
        for (int i = 0; i < arrayOfObjectsToPutOnBowl.Count; i++) {
            arrayOfObjectsToPutOnBowl[i].transform.DOScale(arrayOfObjectsToPutOnBowl[i].transform.localScale.x - 0.05f, 0.5f).SetLoops(-1);
        }
    }

    // Update is called once per frame
    void Update() {
        if (isMiniGameOn) {
            // Only one handler runs per frame. OnTouchMoved is called on every frame the button is
            // held, even with no motion, so the per-call increments in it are per held frame.
            if (Input.GetMouseButtonDown(0)) {
                OnTouchBegin();
            }
            else if (Input.GetMouseButtonUp(0)) {
                OnTouchEnded();
            }
            else if (Input.GetMouseButton(0)) {
                OnTouchMoved();
            }
        }
    }

    void OnTouchBegin() {

        location = myCamera.ScreenToWorldPoint(Input.mousePosition);
        // Moving the point onto this object's depth keeps the camera's own z from making the
        // bounds tests below miss.
        location.z = transform.position.z;

        // Ignores new touches while an item is held or still animating.
        if (!stop) {
            // Step selection: remaining ingredients first, then spoon, sponge and towel. This
            // order must match the one in OnTouchMoved.
            if (arrayOfObjectsToPutOnBowl.Count != 0) {
                for (int i = 0; i < arrayOfObjectsToPutOnBowl.Count; i++) {
                    var myObject = arrayOfObjectsToPutOnBowl[i];
                    // The first ingredient whose sprite bounds contain the touch is taken, and the
                    // break stops the search.
                    if (myObject.GetComponent<SpriteRenderer>().bounds.Contains(location)) {
                        SoundManager.instance.PlayEffect(SoundManager.instance.buttonClick);

                        selectedItem = myObject;
                        previousPosition = selectedItem.transform.position;

                        stop = true;
                        // Pauses the item's looping pulse so it does not scale while being
                        // dragged.
                        selectedItem.transform.DOPause();

                        indicator.SetActive(true);
                        // This spot is used for every step whose goal is in the bowl. The other
                        // spot, further on, is used for steps on the iron.
                        indicator.transform.position = new Vector3(-0.52f, -11.39f, -7.5f);
                        indicator.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 130f));
                        indicator.transform.DOMove(new Vector3(-0.52f, -11.12f, -7.5f), 0.5f).SetLoops(-1);

                        SpriteRenderer[] renderers = selectedItem.GetComponentsInChildren<SpriteRenderer>();
                        foreach (SpriteRenderer rend in renderers) {
                            // Lifts the item above the scene while it is dragged. Every path that
                            // ends the drag subtracts the same 100.
                            rend.sortingOrder += 100;
                        }

                        // Example: item at (2,1,5) and touch world point at (1.5,0.5,-10) give an
                        // offset of (0.5,0.5,15). Adding this back in OnTouchMoved keeps both the
                        // grab point and the item's z of 5.
                        offset = selectedItem.transform.position - myCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f));
                        break;
                    }
                }
            }
            else if (!isMixtureDone) {
                // Reached only after every ingredient has been poured.
                if (spoonObject.GetComponent<SpriteRenderer>().bounds.Contains(location)) {
                    SoundManager.instance.PlayEffect(SoundManager.instance.buttonClick);

                    selectedItem = spoonObject;
                    previousPosition = selectedItem.transform.position;

                    stop = true;
                    selectedItem.transform.DOPause();


                    indicator.SetActive(true);
                    indicator.transform.position = new Vector3(-0.52f, -11.39f, -7.5f);
                    indicator.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 130f));
                    indicator.transform.DOMove(new Vector3(-0.52f, -11.12f, -7.5f), 0.5f).SetLoops(-1);

                    SpriteRenderer[] renderers = selectedItem.GetComponentsInChildren<SpriteRenderer>();
                    foreach (SpriteRenderer rend in renderers) {
                        rend.sortingOrder += 100;
                    }

                    offset = selectedItem.transform.position - myCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f));


                }
            }
            else if (!isSpongeDone) {
                if (spongObject.GetComponent<SpriteRenderer>().bounds.Contains(location)) {
                    SoundManager.instance.PlayEffect(SoundManager.instance.buttonClick);

                    selectedItem = spongObject;
                    previousPosition = selectedItem.transform.position;

                    stop = true;
                    selectedItem.transform.DOPause();

                    // Before dipping, the goal is the mixture, so the bowl spot is used. After
                    // dipping, the iron spot is used.
                    if (!isSpongeDipped) {
                        indicator.SetActive(true);
                        indicator.transform.position = new Vector3(-0.52f, -11.39f, -7.5f);
                        indicator.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 130f));
                        indicator.transform.DOMove(new Vector3(-0.52f, -11.12f, -7.5f), 0.5f).SetLoops(-1);
                    }
                    else {
                        indicator.SetActive(true);
                        // The spot used for steps whose goal is the iron.
                        indicator.transform.position = new Vector3(3.24f, -8.89f, -7.5f);
                        indicator.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 55.15f));
                        indicator.transform.DOMove(new Vector3(3.24f, -11.22f, -7.5f), 0.5f).SetLoops(-1);
                    }

                    SpriteRenderer[] renderers = selectedItem.GetComponentsInChildren<SpriteRenderer>();
                    foreach (SpriteRenderer rend in renderers) {
                        rend.sortingOrder += 100;
                    }

                    offset = selectedItem.transform.position - myCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f));

                }
            }
            else if (!isTowelDone) {
                // Reached only after the sponge step is done.
                if (towelObject.GetComponent<SpriteRenderer>().bounds.Contains(location)) {
                    SoundManager.instance.PlayEffect(SoundManager.instance.buttonClick);

                    selectedItem = towelObject;
                    previousPosition = selectedItem.transform.position;

                    stop = true;
                    selectedItem.transform.DOPause();

                    indicator.SetActive(true);
                    indicator.transform.position = new Vector3(3.24f, -8.89f, -7.5f);
                    indicator.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 55.15f));
                    indicator.transform.DOMove(new Vector3(3.24f, -11.22f, -7.5f), 0.5f).SetLoops(-1);

                    SpriteRenderer[] renderers = selectedItem.GetComponentsInChildren<SpriteRenderer>();
                    foreach (SpriteRenderer rend in renderers) {
                        rend.sortingOrder += 100;
                    }

                    offset = selectedItem.transform.position - myCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f));

                }
            }
        }
    }

    void OnTouchMoved() {
        // Null when nothing is held, or once the held tool has been handed to its finishing
        // animation.
        if (selectedItem != null) {
            Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f);
            // Screen point at z 0 plus the stored offset restores the grab point and the original
            // depth.
            Vector3 curPosition = myCamera.ScreenToWorldPoint(curScreenPoint) + offset;
            selectedItem.transform.position = curPosition;

            if (arrayOfObjectsToPutOnBowl.Count != 0) {
                // Ingredients are told apart by GameObject name, which sets their pour pose and
                // which bowl layer grows.
                if (selectedItem.name == "spone") {
                    // The drop happens as soon as the item's pivot enters the bowl's sprite
                    // bounds, without waiting for the release.
                    if (mainBowl.GetComponent<SpriteRenderer>().bounds.Contains(selectedItem.transform.position)) {
                        GameObject temp = selectedItem;
                        // Clearing the selection keeps OnTouchEnded from snapping the item back.
                        // Meanwhile stop stays true until the chain below ends.
                        selectedItem = null;

                        indicator.transform.DOPause();
                        indicator.SetActive(false);
                        SoundManager.instance.PlayEffect(SoundManager.instance.arrayOfCheerUps[UnityEngine.Random.Range(0, SoundManager.instance.arrayOfCheerUps.Length)]);


                        SpriteRenderer[] renderers = temp.GetComponentsInChildren<SpriteRenderer>();
                        foreach (SpriteRenderer rend in renderers) {
                            rend.sortingOrder -= 100;
                        }

                        // The rotation and the jump to the pour point run together for 1 s. The
                        // target is in the item's parent space.
                        temp.transform.DORotate(new Vector3(0, 0, 38.383f), 1f);
                        temp.transform.DOLocalJump(new Vector3(2.81f, -1.54f, 0f), 1f, 1, 1f).OnComplete(() => {
                            // Each step starts when the previous one completes: particles and
                            // layer growth, a 2 s hold, rotating back, stopping the loop sound,
                            // jumping home, then sliding off to x -8.
                            temp.transform.Find("ParticlePS").GetComponent<ParticleSystem>().Play();
                            mainBowl.transform.Find("PowderLayer").DOScale(1.1f, 2f);

                            temp.transform.Find("powder").DOScale(0f, 2f);
                            temp.transform.DORotate(new Vector3(0, 0, 0), 1f).SetDelay(2f).OnComplete(() => {
                                SoundManager.instance.StopLoop();

                                temp.transform.DOJump(previousPosition, 1f, 1, 1f).OnComplete(() => {
                                    // The parent slides off rather than the item itself, so any
                                    // siblings under that parent leave with it.
                                    temp.transform.parent.DOMoveX(-8f, 1f).OnComplete(() => {
                                        stop = false;
                                        // Unblocks picking and shrinks the list before CheckTheEnd
                                        // counts it.
                                        arrayOfObjectsToPutOnBowl.Remove(temp);
                                        CheckTheEnd();
                                    });
                                });
                            });
                        });
                    }
                }
                else if (selectedItem.name == "VinegarBottle") {
                    if (mainBowl.GetComponent<SpriteRenderer>().bounds.Contains(selectedItem.transform.position)) {
                        GameObject temp = selectedItem;
                        selectedItem = null;
                        // Swaps to the pouring frame for the duration of the pour.
                        temp.GetComponent<SpriteRenderer>().sprite = arrayOfVinegerFrames[1];

                        indicator.transform.DOPause();
                        indicator.SetActive(false);
                        SoundManager.instance.PlayEffect(SoundManager.instance.arrayOfCheerUps[UnityEngine.Random.Range(0, SoundManager.instance.arrayOfCheerUps.Length)]);
                        foreach (SpriteRenderer rend in temp.GetComponentsInChildren<SpriteRenderer>()) {
                            rend.sortingOrder -= 100;
                        }


                        temp.transform.DORotate(new Vector3(0, 0, -56.19f), 1f);
                        temp.transform.DOLocalJump(new Vector3(-1.052f, -0.754f, 0f), 1f, 1, 1f).OnComplete(() => {
                            temp.transform.Find("ParticlePS").GetComponent<ParticleSystem>().Play();
                            // Grows the liquid layer in the bowl to full size over 2 s.
                            mainBowl.transform.Find("mixtureLayer").DOScale(1f, 2f);
                            temp.transform.DORotate(new Vector3(0, 0, 0), 1f).SetDelay(2f).OnComplete(() => {
                                SoundManager.instance.StopLoop();
                                temp.GetComponent<SpriteRenderer>().sprite = arrayOfVinegerFrames[0];
                                temp.transform.DOJump(previousPosition, 1f, 1, 1f).OnComplete(() => {
                                    temp.transform.DOMoveX(-8f, 1f).OnComplete(() => {
                                        stop = false;
                                        arrayOfObjectsToPutOnBowl.Remove(temp);
                                        CheckTheEnd();
                                    });
                                });
                            });
                        });
                    }
                }
                else if (selectedItem.name == "ToothPaste") {
                    if (mainBowl.GetComponent<SpriteRenderer>().bounds.Contains(selectedItem.transform.position)) {
                        GameObject temp = selectedItem;
                        selectedItem = null;

                        indicator.transform.DOPause();
                        indicator.SetActive(false);
                        SoundManager.instance.PlayEffect(SoundManager.instance.arrayOfCheerUps[UnityEngine.Random.Range(0, SoundManager.instance.arrayOfCheerUps.Length)]);
                        foreach (SpriteRenderer rend in temp.GetComponentsInChildren<SpriteRenderer>()) {
                            rend.sortingOrder -= 100;
                        }


                        temp.transform.DORotate(new Vector3(0, 0, -114.1f), 1f);
                        temp.transform.DOLocalJump(new Vector3(-1.027f, -0.38f, 0f), 1f, 1, 1f).OnComplete(() => {
                            temp.transform.Find("ParticlePS").GetComponent<ParticleSystem>().Play();
                            // The cap rotates and hops off in 0.5 s before the paste layer grows.
                            temp.transform.Find("cap").DORotate(new Vector3(0, 0, 43.3f), 0.5f);
                            temp.transform.Find("cap").DOLocalJump(new Vector3(-0.3f, 1.254f, 0f), 1f, 1, 0.5f).OnComplete(() => {
                                mainBowl.transform.Find("ToothPasteLayer").DOScale(1f, 2f);
                                temp.transform.DORotate(new Vector3(0, 0, 0), 1f).SetDelay(2f).OnComplete(() => {

                                    temp.transform.Find("cap").DORotate(new Vector3(0, 0, 0), 1f);
                                    // The negative jump power makes the cap's return arc dip
                                    // downward instead of rising.
                                    temp.transform.Find("cap").DOLocalJump(new Vector3(0.034f, 0.657f, 0f), -0.6f, 1, 1f).OnComplete(() => {
                                        SoundManager.instance.StopLoop();
                                        temp.transform.DOJump(previousPosition, 1f, 1, 1f).OnComplete(() => {
                                            temp.transform.DOMoveX(-8f, 1f).OnComplete(() => {
                                                stop = false;
                                                arrayOfObjectsToPutOnBowl.Remove(temp);

                                                CheckTheEnd();
                                            });
                                        });
                                    });
                                });
                            });
                        });
                    }
                }
            }
            else if (!isMixtureDone) {
                // Keeps the spoon inside a small box over the mixture. Because clampingPos starts
                // at zero, local z is also forced to 0. Example: a drag to local (1.0, -0.5)
                // becomes (0.423, -0.675).
                Vector3 clampingPos = Vector3.zero;
                clampingPos.x = Mathf.Clamp(selectedItem.transform.localPosition.x, -0.65f, 0.423f);
                clampingPos.y = Mathf.Clamp(selectedItem.transform.localPosition.y, -0.894f, -0.675f);
                selectedItem.transform.localPosition = clampingPos;

                // Tests the spoon's first child rather than its pivot, so only that point has to
                // be over the mixture.
                if (mixtureRenderer.bounds.Contains(selectedItem.transform.GetChild(0).position)) {
                    mixtureRenderer.gameObject.SetActive(true);
                    // Adds 0.005 per held frame, so an empty bar fills in about 200 frames over
                    // the mixture. Image clamps fillAmount to 0..1, so it settles at exactly 1.
                    // Example: at 0.45 frame 1 is shown. Above 0.9 and below 1 the sprite does not
                    // change.
                    loadingBarFill.fillAmount += 0.005f;
                    if (loadingBarFill.fillAmount <= 0.3f) {
                        mixtureRenderer.sprite = arrayOfMixtureFrames[0];
                    }
                    else if (loadingBarFill.fillAmount <= 0.6f) {
                        mixtureRenderer.sprite = arrayOfMixtureFrames[1];
                    }
                    else if (loadingBarFill.fillAmount <= 0.9f) {
                        mixtureRenderer.sprite = arrayOfMixtureFrames[2];
                    }
                    else if (loadingBarFill.fillAmount == 1f) {
                        mixtureRenderer.sprite = arrayOfMixtureFrames[3];
                        SoundManager.instance.StopLoop();

                        GameObject temp = selectedItem;
                        selectedItem = null;
                        // The flag is set at once, so next frame the sponge step is already chosen
                        // even though the spoon is still flying home.
                        isMixtureDone = true;

                        indicator.transform.DOPause();
                        indicator.SetActive(false);
                        SoundManager.instance.PlayEffect(SoundManager.instance.arrayOfCheerUps[UnityEngine.Random.Range(0, SoundManager.instance.arrayOfCheerUps.Length)]);

                        loadingBarBg.SetActive(false);
                        // Hides the bar and resets it to empty.
                        loadingBarFill.fillAmount = 0f;

                        temp.transform.DOJump(previousPosition, 1f, 1, 1f).OnComplete(() => {
                            temp.transform.DOMoveX(-8f, 1f);
                            // Picking is unblocked when the spoon lands, without waiting for its
                            // slide away.
                            stop = false;

                            // Brings the sponge into view and starts its pulse, as Start does for
                            // ingredients.
                            spongObject.transform.DOLocalMoveX(-0.5f, 1);
                            spongObject.transform.DOScale(spongObject.transform.localScale.x - 0.05f, 0.5f).SetLoops(-1);

                            var bowlFront = mainBowl.transform.Find("Front").GetComponent<SpriteRenderer>();
                            // Draws the bowl's front above the sponge while the sponge is dipped.
                            // The dip branch below subtracts the 100 again.
                            bowlFront.sortingOrder += 100;
                        });
                    }
                }
            }
            else if (!isSpongeDone) {
                if (!isSpongeDipped) {
                    // Dipping uses the sponge's pivot, unlike the spoon, which tests a child.
                    if (mixtureRenderer.bounds.Contains(selectedItem.transform.position)) {

                        isSpongeDipped = true;
                        // Takes the child count once and hides every child. This includes the
                        // powder and paste layers moved here by CheckTheEnd.
                        for (int i = mixtureRenderer.transform.childCount, k = 0; k < i; k++) {
                            mixtureRenderer.transform.GetChild(k).gameObject.SetActive(false);
                        }
                        // Fades the mixture out over 0.5 s, showing that the sponge has taken it.
                        mixtureRenderer.DOColor(new Color(1f, 1f, 1f, 0f), 0.5f);


                        indicator.transform.DOPause();
                        indicator.SetActive(false);

                        var bowlFront = mainBowl.transform.Find("Front").GetComponent<SpriteRenderer>();
                        bowlFront.sortingOrder -= 100;


                        // The sponge stays selected, so the same drag can carry on to the iron
                        // toward this cue.
                        indicator.SetActive(true);
                        indicator.transform.position = new Vector3(3.24f, -8.89f, -7.5f);
                        indicator.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 55.15f));
                        indicator.transform.DOMove(new Vector3(3.24f, -11.22f, -7.5f), 0.5f).SetLoops(-1);
                    }
                }
                else {
                    if (ironRenderer.bounds.Contains(selectedItem.transform.position)) {
                        SpriteRenderer pasteOnIron = ironRenderer.transform.Find("PasteOnIron").GetComponent<SpriteRenderer>();
                        // Raises the paste alpha by 0.01 per held frame over the iron, about 100
                        // frames from clear to full. Writing a new colour also forces its RGB to
                        // white.
                        float alpha = pasteOnIron.color.a;
                        alpha = alpha + 0.01f;
                        pasteOnIron.color = new Color(1f, 1f, 1f, alpha);
                        // At full alpha the rust is hidden and the sponge is released.
                        // isSpongeDone is set only when its return jump lands.
                        if (alpha >= 1) {
                            GameObject temp = selectedItem;
                            selectedItem = null;



                            ironRenderer.transform.Find("Rust").gameObject.SetActive(false);



                            temp.transform.DOJump(previousPosition, 1f, 1, 1f).OnComplete(() => {
                                temp.transform.DOMoveX(-8f, 1f);
                                stop = false;

                                isSpongeDone = true;
                                indicator.transform.DOPause();
                                indicator.SetActive(false);
                                towelObject.transform.DOLocalMoveX(-0.5f, 1);
                                towelObject.transform.DOScale(towelObject.transform.localScale.x - 0.05f, 0.5f).SetLoops(-1);

                            });
                        }
                    }
                }
            }
            else if (!isTowelDone) {
                // The towel reverses the sponge: the same paste alpha drops by 0.01 per held frame
                // until it is at or below 0.
                if (ironRenderer.bounds.Contains(selectedItem.transform.position)) {
                    SpriteRenderer pasteOnIron = ironRenderer.transform.Find("PasteOnIron").GetComponent<SpriteRenderer>();
                    float alpha = pasteOnIron.color.a;
                    alpha = alpha - 0.01f;
                    pasteOnIron.color = new Color(1f, 1f, 1f, alpha);
                    if (alpha <= 0) {
                        GameObject temp = selectedItem;
                        selectedItem = null;

                        temp.transform.DOJump(previousPosition, 1f, 1, 1f).OnComplete(() => {
                            temp.transform.DOMoveX(-8f, 1f);
                            stop = false;

                            isTowelDone = true;
                            indicator.transform.DOPause();
                            indicator.SetActive(false);

                            Debug.Log("Mini Game Completed");
                            // Turning the object off runs OnDisable, which unpauses the game and
                            // restores the top bar.
                            gameObject.SetActive(false);
                        });
                    }
                }
            }
        }
    }

    void OnTouchEnded() {
        // Only an item that has not been handed to a finishing animation is cancelled.
        if (selectedItem != null) {
            indicator.transform.DOPause();
            indicator.SetActive(false);
            SoundManager.instance.StopLoop();
            // Restarts the tweens on the item's transform, including its pulse, which was paused
            // at pick.
            selectedItem.transform.DORestart(true);

            SpriteRenderer[] renderers = selectedItem.GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer rend in renderers) {
                rend.sortingOrder -= 100;
            }

            // Only the position is reset. Mixing progress, paste alpha and the dipped flag keep
            // their values, so the step resumes where it stopped.
            selectedItem.transform.position = previousPosition;
            selectedItem = null;
            stop = false;
        }
    }

    private void OnDisable() {
        Debug.Log("Mini game is Dis-activated");

        // Resets the instructor's numbering shown for this event.
        for (int i = 0; i < myEventInstructor.arrayOfNumberContainer.Length; i++) {
            myEventInstructor.arrayOfNumberContainer[i].SetActive(false);
        }

        myEventInstructor.arrayOfPathsToGo.Clear();
        myEventInstructor.arrayOfNumbering.Clear();
        isMiniGameOn = false;
        stop = false;

        MainScript.instance.topGUIBar.SetActive(true);
        // Restores the state saved in OnEnable, so OnEnable must have run before this.
        GamePlay.instance.GameStates = previousGameState;
    }

    void CheckTheEnd() {
        // Runs after every pour but acts only after the last ingredient has been removed.
        if (arrayOfObjectsToPutOnBowl.Count == 0) {
            // Moves the powder and paste layers under the mixture once all ingredients are in,
            // whatever their order, so dipping the sponge hides them together with the mixture's
            // own children.
            mainBowl.transform.Find("PowderLayer").transform.parent = mixtureRenderer.transform;
            mainBowl.transform.Find("ToothPasteLayer").transform.parent = mixtureRenderer.transform;
            loadingBarBg.SetActive(true);
            // Moves the spoon up one level in the hierarchy. Its later jump target and the clamp
            // box in OnTouchMoved are local to this new parent.
            spoonObject.transform.parent = spoonObject.transform.parent.parent;

            spoonObject.transform.DOLocalJump(new Vector3(0.09f, -0.65f, 0f), 1f, 1, 1f);

            // Starts the spoon's pulse cue, paused again when it is picked.
            spoonObject.transform.DOScale(spoonObject.transform.localScale.x - 0.05f, 0.5f).SetLoops(-1);
        }
    }
}
