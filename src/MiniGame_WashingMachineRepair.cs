/*
 * Runs a washing-machine door repair minigame as a fixed chain of stages. The first false flag
 * among the private booleans decides the stage: unscrew every screw, tap the door and broken glass
 * away, glue, drop in the clean glass, refit the door, drop screws into the empty holes, then
 * screw them back in. Update sends mouse down, hold and up to OnTouchBegin, OnTouchMoved and
 * OnTouchEnded. Begin picks up the item the current stage allows, Moved drags it and completes the
 * step as soon as it enters its target's bounds, and Ended returns an unfinished drag to where it
 * started. The fields selectedItem, stop, offset, previousPosition and currentNail carry one drag
 * across these calls, and the three screw lists pass screws between them as stages progress.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class MiniGame_WashingMachineRepair : MonoBehaviour {

	/// <summary>
	/// Stage flags, tested in declaration order by OnTouchBegin and OnTouchMoved; the first false
	/// one decides which item can be picked and what a drag completes.
	/// </summary>
	private bool isScrewTaken = false;
	private bool isUpperDoorLayerOpened = false;
	private bool isBrokenMirrorTaken = false;

	private bool isGlueDone = false;
	private bool isCleanGlassPlaced = false;
	private bool isUpperDoorPlaced = false;

	private bool isNailPuttingDone = false;
	private bool isNailsBack = false;

	public InstructorScript myEventInstructor;

	[Header("For Opening Door")]
	public GameObject screwDriver;
	/// <summary>
	/// Screw the screwdriver is engaged with; while it is non-null, dragging turns the driver in
	/// place instead of moving it. It survives a release, so picking the driver up again resumes
	/// the same screw.
	/// </summary>
	private SpriteRenderer currentNail;
	/// <summary>
	/// Index 1 is shown while the driver is engaged with a screw, index 0 once that screw is
	/// finished.
	/// </summary>
	public Sprite[] arrayOfScrewDriverFrames = new Sprite [2];
	/// <summary>
	/// Screws still to turn. It empties as screws are unscrewed, refills as holes are filled in the
	/// screw-placing stage, and empties again as they are tightened; an empty list ends each
	/// turning stage.
	/// </summary>
	public List<SpriteRenderer> arrayOfScrewsToOpen = new List<SpriteRenderer>();
	/// <summary>
	/// Holes left by removed screws, with their renderers disabled; they serve as drop targets when
	/// placing screws and move back to the list above when filled.
	/// </summary>
	public List<SpriteRenderer> arrayOfScrewsToOpenTemp = new List<SpriteRenderer>();

	[Header("For Door Front Layer")]
	public SpriteRenderer doorUpperLayer;

	[Header("For Broken Glass Layer")]
	public SpriteRenderer brokenMirrorLayer;

	[Header("For Glue Bottle")]
	public SpriteRenderer glueLayer;
	public GameObject glueObject;

	[Header("For clean Glass")]
	public GameObject CleaningGlassLayer;

	[Header("For putting nails")]
	public List<SpriteRenderer> arrayOfScrewsToPut = new List<SpriteRenderer>();

	[Space(10)]
	public GameObject loadingBarBg;
	public Image loadingBarFill;

	[Space(10)]
	public GameObject indicator;
	public bool isMiniGameOn = false;

	private Camera myCamera;
	private Vector3 location = Vector3.zero;
	private GameObject selectedItem;
	/// <summary>
	/// True while an item is held or a stage animation is still running; OnTouchBegin ignores every
	/// tap until it is cleared.
	/// </summary>
	private bool stop = false;
	private Vector3 previousPosition;

	/// <summary>
	/// Item position minus pointer world position at pickup, so the item keeps its grab point. Its
	/// z also carries the item's depth, because the pointer point is taken at screen z 0.
	/// </summary>
	private Vector3 offset;
	private Vector3 curScreenPoint;
	private Vector3 curPosition;

	// For Rotation
	float baseAngle;
	/// <summary>
	/// Driver rotation on the last frame; the difference to the new rotation decides whether that
	/// frame turned the driver the right way.
	/// </summary>
	Vector3 previousAngle = Vector3.zero;

	/// <summary>
	/// Game state saved on enable and restored on disable.
	/// </summary>
	GameState previousGameState;

	/// <summary>
	/// Centres the minigame on the camera in x and y, keeping its own z, then saves the main game's
	/// state and pauses it.
	/// </summary>
	private void OnEnable() {
		Debug.Log("Mini game is Activated");
		myCamera = Camera.main;
		isMiniGameOn = true;
		transform.localScale = Vector3.one;
		MainScript.instance.topGUIBar.SetActive(false);
		transform.position = new Vector3(myCamera.transform.position.x, myCamera.transform.position.y, transform.position.z);

		previousGameState = GamePlay.instance.GameStates;
		GamePlay.instance.GameStates = GameState.Pause;
	}

	private void Start() {
		myCamera = Camera.main;
	}

	private void Update() {
		// Only one handler runs per frame: the press frame calls OnTouchBegin alone and the
		// release frame OnTouchEnded alone, so dragging happens on the held frames between them.
		if (isMiniGameOn) {
			if (Input.GetMouseButtonDown(0)) {
				OnTouchBegin();
			} else if (Input.GetMouseButtonUp(0)) {
				OnTouchEnded();
			} else if (Input.GetMouseButton(0)) {
				OnTouchMoved();
			}
		}
	}

	void OnTouchBegin() {

		location = myCamera.ScreenToWorldPoint(Input.mousePosition);
		// Depth set to this object's z so the 3D bounds tests below compare against the minigame's
		// plane rather than the camera's.
		location.z = transform.position.z;
		// The else-if chain selects the first unfinished stage; a tap outside that stage's item
		// does nothing.
		if (!stop) {
			if (!isScrewTaken) {
				// Without an engaged screw, the driver is simply picked up to be dragged toward a
				// screw.
				if (currentNail == null) {
					if (screwDriver.GetComponent<SpriteRenderer>().bounds.Contains(location)) {
						SoundManager.instance.PlayEffect(SoundManager.instance.buttonClick);
						selectedItem = screwDriver;
						previousPosition = selectedItem.transform.position;
						stop = true;

						// Lifts the item and its children 100 sorting orders while held; each path
						// that lets go lowers them by the same amount once.
						SpriteRenderer[] renderers = selectedItem.GetComponentsInChildren<SpriteRenderer>();
						foreach (SpriteRenderer rend in renderers) {
							rend.sortingOrder += 100;
						}
						offset = selectedItem.transform.position - myCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
					}
				}
				else {
					// With a screw already engaged, the driver stays pinned, and the angle between
					// the pointer and the driver's facing is recorded so turning continues from
					// the current rotation instead of snapping.
					if (screwDriver.GetComponent<SpriteRenderer>().bounds.Contains(location)) {
						SoundManager.instance.PlayEffect(SoundManager.instance.buttonClick);
						selectedItem = screwDriver;
						previousPosition = selectedItem.transform.position;
						stop = true;
						// Sound On
						selectedItem.transform.GetChild(0).gameObject.SetActive(true);
						selectedItem.transform.GetChild(0).GetComponent<SpriteRenderer>().flipX = true;

						SpriteRenderer[] renderers = selectedItem.GetComponentsInChildren<SpriteRenderer>();
						foreach (SpriteRenderer rend in renderers) {
							rend.sortingOrder += 100;
						}
						offset = selectedItem.transform.position - myCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
						Vector3 RotatePos = Camera.main.WorldToScreenPoint(selectedItem.transform.position);
						RotatePos = Input.mousePosition - RotatePos;
						// Example: pointer at 90 degrees from the driver while its right axis
						// points at 30 gives baseAngle 60, so OnTouchMoved rotates the driver to
						// the pointer angle minus 60.
						baseAngle = Mathf.Atan2(RotatePos.y, RotatePos.x) * Mathf.Rad2Deg;
						baseAngle -= Mathf.Atan2(selectedItem.transform.right.y, selectedItem.transform.right.x) * Mathf.Rad2Deg;
					}
				}
			}
			else if (!isUpperDoorLayerOpened) {
				// Tapping the door slides it off to x -8; the indicator is hidden during the slide
				// and restarted at its hint position afterwards.
				if (doorUpperLayer.bounds.Contains(location)) {
					SoundManager.instance.PlayEffect(SoundManager.instance.buttonClick);
					indicator.transform.DOPause();
					indicator.SetActive(false);
					doorUpperLayer.transform.DOMoveX(-8f, 1).OnComplete(() => {
						indicator.SetActive(true);
						indicator.transform.position = new Vector3(1.4f, -10.63f, -7.5f);
						indicator.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 130f));
						indicator.transform.DOMove(new Vector3(1.4f, -10.17f, -7.5f), 0.5f).SetLoops(-1);
					});

					// Set at once, so the next tap goes to the broken glass stage even while the
					// door is still moving.
					isUpperDoorLayerOpened = true;
				}
			}
			else if (!isBrokenMirrorTaken) {
				if (brokenMirrorLayer.bounds.Contains(location)) {
					SoundManager.instance.PlayEffect(SoundManager.instance.buttonClick);
					indicator.transform.DOPause();
					indicator.SetActive(false);
					// The glue bottle slides into view only after the glass has left.
					brokenMirrorLayer.transform.DOMoveX(-8f, 1).OnComplete(() => {
						glueObject.transform.DOLocalMoveX(-1.83f, 1).OnComplete(() => {
						});
					});

					isBrokenMirrorTaken = true;
				}
			}

			else if (!isGlueDone) {
				if (glueObject.GetComponent<SpriteRenderer>().bounds.Contains(location)) {
					SoundManager.instance.PlayEffect(SoundManager.instance.buttonClick);
					selectedItem = glueObject;
					previousPosition = selectedItem.transform.position;
					stop = true;

					// Picking up the glue restarts the bouncing indicator as a hint while the
					// bottle is carried.
					indicator.SetActive(true);
					indicator.transform.position = new Vector3(1.4f, -10.63f, -7.5f);
					indicator.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 130f));
					indicator.transform.DOMove(new Vector3(1.4f, -10.17f, -7.5f), 0.5f).SetLoops(-1);

					SpriteRenderer[] renderers = selectedItem.GetComponentsInChildren<SpriteRenderer>();
					foreach (SpriteRenderer rend in renderers) {
						rend.sortingOrder += 100;
					}
					offset = selectedItem.transform.position - myCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
				}
			}

			else if (!isCleanGlassPlaced) {
				if (CleaningGlassLayer.GetComponent<SpriteRenderer>().bounds.Contains(location)) {
					SoundManager.instance.PlayEffect(SoundManager.instance.buttonClick);
					selectedItem = CleaningGlassLayer;
					previousPosition = selectedItem.transform.position;
					stop = true;

					indicator.SetActive(true);
					indicator.transform.position = new Vector3(1.4f, -10.63f, -7.5f);
					indicator.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 130f));
					indicator.transform.DOMove(new Vector3(1.4f, -10.17f, -7.5f), 0.5f).SetLoops(-1);

					SpriteRenderer[] renderers = selectedItem.GetComponentsInChildren<SpriteRenderer>();
					foreach (SpriteRenderer rend in renderers) {
						rend.sortingOrder += 100;
					}
					offset = selectedItem.transform.position - myCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
				}
			}

			else if (!isUpperDoorPlaced) {
				// The door is picked from where it slid back to after the clean glass landed.
				if (doorUpperLayer.bounds.Contains(location)) {
					SoundManager.instance.PlayEffect(SoundManager.instance.buttonClick);
					selectedItem = doorUpperLayer.gameObject;
					previousPosition = selectedItem.transform.position;
					stop = true;

					indicator.SetActive(true);
					indicator.transform.position = new Vector3(1.4f, -10.63f, -7.5f);
					indicator.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 130f));
					indicator.transform.DOMove(new Vector3(1.4f, -10.17f, -7.5f), 0.5f).SetLoops(-1);

					SpriteRenderer[] renderers = selectedItem.GetComponentsInChildren<SpriteRenderer>();
					foreach (SpriteRenderer rend in renderers) {
						rend.sortingOrder += 100;
					}
					offset = selectedItem.transform.position - myCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
				}
			}

			else if (!isNailPuttingDone) {
				// Only the first screw under the pointer is taken.
				for (int i = 0; i < arrayOfScrewsToPut.Count; i++) {
					SpriteRenderer currentScrew = arrayOfScrewsToPut [i];
					if (currentScrew.bounds.Contains(location)) {
						SoundManager.instance.PlayEffect(SoundManager.instance.buttonClick);
						selectedItem = currentScrew.gameObject;
						previousPosition = selectedItem.transform.position;
						stop = true;

						SpriteRenderer[] renderers = selectedItem.GetComponentsInChildren<SpriteRenderer>();
						foreach (SpriteRenderer rend in renderers) {
							rend.sortingOrder += 100;
						}
						offset = selectedItem.transform.position - myCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
						break;
					}
				}
			}

			else if (!isNailsBack) {
				// Same pickup as the unscrewing stage; this stage turns the driver the other way,
				// and its effect child is not mirrored.
				if (currentNail == null) {
					if (screwDriver.GetComponent<SpriteRenderer>().bounds.Contains(location)) {
						SoundManager.instance.PlayEffect(SoundManager.instance.buttonClick);
						selectedItem = screwDriver;
						previousPosition = selectedItem.transform.position;
						stop = true;

						SpriteRenderer[] renderers = selectedItem.GetComponentsInChildren<SpriteRenderer>();
						foreach (SpriteRenderer rend in renderers) {
							rend.sortingOrder += 100;
						}
						offset = selectedItem.transform.position - myCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
					}
				}
				else {
					if (screwDriver.GetComponent<SpriteRenderer>().bounds.Contains(location)) {
						SoundManager.instance.PlayEffect(SoundManager.instance.buttonClick);
						selectedItem = screwDriver;
						previousPosition = selectedItem.transform.position;
						stop = true;
						// Sound On
						selectedItem.transform.GetChild(0).gameObject.SetActive(true);
						selectedItem.transform.GetChild(0).GetComponent<SpriteRenderer>().flipX = false;

						SpriteRenderer[] renderers = selectedItem.GetComponentsInChildren<SpriteRenderer>();
						foreach (SpriteRenderer rend in renderers) {
							rend.sortingOrder += 100;
						}

						offset = selectedItem.transform.position - myCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
						Vector3 RotatePos = Camera.main.WorldToScreenPoint(selectedItem.transform.position);
						RotatePos = Input.mousePosition - RotatePos;
						baseAngle = Mathf.Atan2(RotatePos.y, RotatePos.x) * Mathf.Rad2Deg;
						baseAngle -= Mathf.Atan2(selectedItem.transform.right.y, selectedItem.transform.right.x) * Mathf.Rad2Deg;
					}
				}
			}
		}
	}

	/// <summary>
	/// Drags the held item on each held frame and completes a step the moment the item's position
	/// enters its target, without waiting for release.
	/// </summary>
	void OnTouchMoved() {

		if (selectedItem != null) {
			Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f);
			// Adding offset keeps the grab point and the item's depth.
			Vector3 curPosition = myCamera.ScreenToWorldPoint(curScreenPoint) + offset;
			selectedItem.transform.position = curPosition;

			// For Nails Remover.
			if (!isScrewTaken) {
				// When the driver's position touches a screw, the screw is engaged: the driver
				// swaps sprite, the progress bar starts at zero, and previousPosition becomes that
				// spot, so a release leaves the driver on the screw.
				if (currentNail == null) {
					for (int i = 0; i < arrayOfScrewsToOpen.Count; i++) {
						SpriteRenderer currentScrew = arrayOfScrewsToOpen [i];
						if (currentScrew.bounds.Contains(selectedItem.transform.position)) {
							currentNail = currentScrew;

							selectedItem.GetComponent<SpriteRenderer>().sprite = arrayOfScrewDriverFrames [1];
							loadingBarBg.SetActive(true);
							loadingBarFill.fillAmount = 0;
							previousPosition = selectedItem.transform.position;

							selectedItem.transform.GetChild(0).gameObject.SetActive(true);
							selectedItem.transform.GetChild(0).GetComponent<SpriteRenderer>().flipX = true;
							break;
						}
					}
				}
				else {
					// While engaged, the drag is undone each frame and turned into a rotation
					// about z that follows the pointer around the driver.
					selectedItem.transform.position = previousPosition;
					Vector3 targetPos = myCamera.WorldToScreenPoint(selectedItem.transform.position);
					targetPos = Input.mousePosition - targetPos;
					float ang = Mathf.Atan2(targetPos.y, targetPos.x) * Mathf.Rad2Deg - baseAngle;


					selectedItem.transform.rotation = Quaternion.AngleAxis(ang, Vector3.forward);
					// DeltaAngle gives the shortest signed change, so crossing 0/360 counts as a
					// small turn; positive means counterclockwise.
					float angle = Mathf.DeltaAngle(previousAngle.z, selectedItem.transform.rotation.eulerAngles.z);

					// Each counterclockwise frame adds 0.01, so roughly 100 such frames fill the
					// bar; clockwise or still frames add nothing. Image.fillAmount is clamped to
					// 0..1, so the sum reaches exactly 1.
					if (angle > 0) {
						loadingBarFill.fillAmount += 0.01f;
						if (loadingBarFill.fillAmount == 1) {
							loadingBarBg.SetActive(false);
							loadingBarFill.fillAmount = 0;
							selectedItem.GetComponent<SpriteRenderer>().sprite = arrayOfScrewDriverFrames [0];

							GameObject temp = selectedItem;
							// selectedItem is cleared first, so OnTouchEnded finds nothing to undo
							// and the sorting order is lowered only here.
							selectedItem = null;

							temp.transform.GetChild(0).gameObject.SetActive(false);
							foreach (SpriteRenderer rend in temp.GetComponentsInChildren<SpriteRenderer>()) {
								rend.sortingOrder -= 100;
							}
							stop = false;

							temp.transform.DOLocalMove(new Vector3(0.37f, -0.25f, 0f), 1);
							// The finished screw is hidden and moved to the hole list, where the
							// screw-placing stage looks for targets.
							currentNail.enabled = false;
							arrayOfScrewsToOpen.Remove(currentNail);
							arrayOfScrewsToOpenTemp.Add(currentNail);

							currentNail = null;

							// After the last screw, the driver slides off and the door hint
							// starts.
							if (arrayOfScrewsToOpen.Count == 0) {
								isScrewTaken = true;
								temp.transform.DOMoveX(-8f, 1);
								indicator.SetActive(true);
								indicator.transform.position = new Vector3(1.4f, -10.63f, -7.5f);
								indicator.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 130f));
								indicator.transform.DOMove(new Vector3(1.4f, -10.17f, -7.5f), 0.5f).SetLoops(-1);

							}
							return;
						}
					}

					// Stored after each unfinished frame, so the next frame measures only its own
					// turn.
					previousAngle = selectedItem.transform.rotation.eulerAngles;

				}
			}

			else if (!isGlueDone) {
				// Dropping the glue on the glued area plays its animation and fades that area to
				// white over 2 seconds after a 2 second delay. stop stays true throughout, so taps
				// are ignored until the bottle has left and the clean glass starts sliding in.
				if (glueLayer.bounds.Contains(selectedItem.transform.position)) {
					GameObject temp = selectedItem;
					selectedItem = null;
					indicator.transform.DOPause();
					indicator.SetActive(false);
					temp.transform.DOLocalMove(new Vector3(0.409f, -0.93f, 0f), 0.5f).OnComplete(() => {
						// Sound glue.
						temp.transform.GetChild(0).gameObject.SetActive(true);
						temp.GetComponent<Animator>().enabled = true;
						glueLayer.DOColor(Color.white, 2).SetDelay(2).OnComplete(() => {
							temp.transform.GetChild(0).gameObject.SetActive(false);
							temp.GetComponent<Animator>().enabled = false;
							temp.transform.DOMoveX(-8f, 1).OnComplete(() => {
								CleaningGlassLayer.transform.DOLocalMoveX(-1.53f, 1);
								isGlueDone = true;
								stop = false;
							});
						});
					});
				}
			}

			else if (!isCleanGlassPlaced) {
				// The clean glass is dropped on the glued area's bounds; once it lands, the door
				// slides back into reach.
				if (glueLayer.bounds.Contains(selectedItem.transform.position)) {
					GameObject temp = selectedItem;
					selectedItem = null;
					stop = false;
					indicator.transform.DOPause();
					indicator.SetActive(false);
					SpriteRenderer[] renderers = temp.GetComponentsInChildren<SpriteRenderer>();
					foreach (SpriteRenderer rend in renderers) {
						rend.sortingOrder -= 100;
					}
					// Set before the jump, so the glass cannot be picked again while it lands.
					isCleanGlassPlaced = true;
					temp.transform.DOLocalJump(new Vector3(1.352f, -0.105f, 0f), 1, 1, 1f).OnComplete(() => {
						doorUpperLayer.transform.DOLocalMoveX(-4.75f, 1);
					});
				}
			}

			else if (!isUpperDoorPlaced) {
				if (glueLayer.bounds.Contains(selectedItem.transform.position)) {
					// Set before the jump so the door cannot be picked again. After it lands, the
					// loose screws slide 3.67 to the right, each a quarter second after the last:
					// 0, 0.25 and 0.5 seconds for the first three.
					isUpperDoorPlaced = true;
					GameObject temp = selectedItem;
					selectedItem = null;
					stop = false;
					indicator.transform.DOPause();
					indicator.SetActive(false);
					SpriteRenderer[] renderers = temp.GetComponentsInChildren<SpriteRenderer>();
					foreach (SpriteRenderer rend in renderers) {
						rend.sortingOrder -= 100;
					}
					temp.transform.DOLocalJump(new Vector3(0.01219511f, 0f, 0f), 1, 1, 1f).OnComplete(() => {
						for (int i = 0; i < arrayOfScrewsToPut.Count; i++) {
							SpriteRenderer currentScrew = arrayOfScrewsToPut [i];
							currentScrew.transform.DOLocalMoveX(currentScrew.transform.localPosition.x + 3.67f, 1).SetDelay(i / 4f);
						}
					});
				}
			}
			else if (!isNailPuttingDone) {
				// Dropping a screw on any empty hole hides the dragged screw and shows the hole's
				// own renderer in its place, so the hole becomes a screw to tighten again.
				for (int i = 0; i < arrayOfScrewsToOpenTemp.Count; i++) {
					SpriteRenderer currentScrew = arrayOfScrewsToOpenTemp [i];
					if (currentScrew.bounds.Contains(selectedItem.transform.position)) {
						GameObject temp = selectedItem;
						selectedItem = null;
						stop = false;
						temp.SetActive(false);
						currentScrew.enabled = true;
						arrayOfScrewsToOpenTemp.Remove(currentScrew);
						arrayOfScrewsToOpen.Add(currentScrew);
						arrayOfScrewsToPut.Remove(temp.GetComponent<SpriteRenderer>());

						// Once every loose screw is placed, the driver moves back into reach for
						// the final stage.
						if (arrayOfScrewsToPut.Count == 0) {
							isNailPuttingDone = true;
							screwDriver.transform.DOLocalMove(new Vector3(-2.09f, -0.35f, 0f), 1);
						}
						break;
					}
				}

			}

			// Nails Back In
			else if (!isNailsBack) {
				// Same engagement as unscrewing, except the effect child is not mirrored.
				if (currentNail == null) {
					for (int i = 0; i < arrayOfScrewsToOpen.Count; i++) {
						SpriteRenderer currentScrew = arrayOfScrewsToOpen [i];
						if (currentScrew.bounds.Contains(selectedItem.transform.position)) {
							currentNail = currentScrew;

							selectedItem.GetComponent<SpriteRenderer>().sprite = arrayOfScrewDriverFrames [1];
							loadingBarBg.SetActive(true);
							loadingBarFill.fillAmount = 0;
							previousPosition = selectedItem.transform.position;

							selectedItem.transform.GetChild(0).gameObject.SetActive(true);
							selectedItem.transform.GetChild(0).GetComponent<SpriteRenderer>().flipX = false;
							break;
						}
					}
				}

				else {
					selectedItem.transform.position = previousPosition;
					Vector3 targetPos = myCamera.WorldToScreenPoint(selectedItem.transform.position);
					targetPos = Input.mousePosition - targetPos;
					float ang = Mathf.Atan2(targetPos.y, targetPos.x) * Mathf.Rad2Deg - baseAngle;


					selectedItem.transform.rotation = Quaternion.AngleAxis(ang, Vector3.forward);
					float angle = Mathf.DeltaAngle(previousAngle.z, selectedItem.transform.rotation.eulerAngles.z);

					// Only clockwise frames, with negative DeltaAngle, fill the bar here.
					if (angle < 0) {
						loadingBarFill.fillAmount += 0.01f;
						if (loadingBarFill.fillAmount == 1) {
							loadingBarBg.SetActive(false);
							loadingBarFill.fillAmount = 0;
							selectedItem.GetComponent<SpriteRenderer>().sprite = arrayOfScrewDriverFrames [0];

							GameObject temp = selectedItem;
							selectedItem = null;

							temp.transform.GetChild(0).gameObject.SetActive(false);
							foreach (SpriteRenderer rend in temp.GetComponentsInChildren<SpriteRenderer>()) {
								rend.sortingOrder -= 100;
							}
							stop = false;

							temp.transform.DOLocalMove(new Vector3(0.37f, -0.25f, 0f), 1);
							// Tightened screws stay visible; they only leave the list.
							arrayOfScrewsToOpen.Remove(currentNail);

							currentNail = null;

							// Disabling the object after the last screw runs OnDisable, which
							// restores the saved game state.
							if (arrayOfScrewsToOpen.Count == 0) {
								isNailsBack = true;
								Debug.Log("Mini Game Completed");
								gameObject.SetActive(false);
							}
							return;
						}
					}

					previousAngle = selectedItem.transform.rotation.eulerAngles;

				}
			}
		}


	}
	/// <summary>
	/// Cancels an unfinished drag. The item returns to previousPosition, which is the screw spot
	/// for an engaged driver, and the indicator, the driver's effect child and the looping sound
	/// stop.
	/// </summary>
	void OnTouchEnded() {
		if (selectedItem != null) {
			// Compared by name; only the driver's effect child is switched off here.
			if (selectedItem.name == screwDriver.name) {
				selectedItem.transform.GetChild(0).gameObject.SetActive(false);
			}
			// Killed, not paused: the next pickup starts a new looping tween.
			indicator.transform.DOKill();
			indicator.SetActive(false);
			SoundManager.instance.StopLoop();
			SpriteRenderer[] renderers = selectedItem.GetComponentsInChildren<SpriteRenderer>();
			foreach (SpriteRenderer rend in renderers) {
				rend.sortingOrder -= 100;
			}
			selectedItem.transform.position = previousPosition;
			selectedItem = null;
			stop = false;
		}
	}

	/// <summary>
	/// Undoes OnEnable: hides the instructor's number containers, clears its two lists, shows the
	/// top bar again and restores the saved game state.
	/// </summary>
	private void OnDisable() {
		
		Debug.Log("Mini game is Dis-activated");
		for (int i = 0; i < myEventInstructor.arrayOfNumberContainer.Length; i++) {
			myEventInstructor.arrayOfNumberContainer [i].SetActive(false);
		}
		myEventInstructor.arrayOfPathsToGo.Clear();
		myEventInstructor.arrayOfNumbering.Clear();
		// Clearing isMiniGameOn stops Update from handling input.
		isMiniGameOn = false;
		stop = false;
		MainScript.instance.topGUIBar.SetActive(true);
		GamePlay.instance.GameStates = previousGameState;
	}
}
