/*
 * Runs a scripted tutorial of thirteen steps, 0 through 12, with the current step held in
 * touchCount. goToNextStep hides the previous dialog and shows the next one. It also moves the
 * overlay, popup and highlight circle for that step, sometimes after a wait while a machine works.
 * OnTouchBegin accepts a tap only when no transition is running, the tap lies inside the circle
 * and the step's target condition holds; it then routes the hit object to an instructor and starts
 * the next transition. Update hides the tutorial while the iron mini-game runs and advances a step
 * when it ends, and the last step restores normal controls and destroys this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TutorialScript : MonoBehaviour {

	/// <summary>
	/// Highlight circle: every tap step requires the tap's world point to lie inside its bounds,
	/// and goToNextStep moves it to each new target.
	/// </summary>
	public CircleCollider2D myCircle;
	/// <summary>
	/// Overlay that goToNextStep repositions per step and fades between transparent and half alpha.
	/// </summary>
	public SpriteRenderer blackTexture;
	public InstructorScript intructor1;
	public InstructorScript intructor2;
	[Space(10)]
	public GameObject upButton;
	public GameObject downButton;
	public GameObject pauseButton;
	[Header("For Dialog")]
	public GameObject dialogPopUp;
	/// <summary>
	/// One dialog per step, indexed by touchCount, so it needs at least 13 entries for steps 0 to
	/// 12.
	/// </summary>
	public GameObject[] arrayOfDialog;
	[Space(10)]
	public TowardsItemMover[] arrayOfInitBlocks;
	public TowardsItemMover belt1Mover;
	public TowardsItemMover belt3Mover;
	public TowardsItemMover washingMachine;
	public TowardsItemMover dryingMachine;
	public TowardsItemMover ironning;
	public TowardsItemMover packingMachine;
	public TowardsItemMover belt2Mover;
	public TowardsItemMover deliveryBox;

	Camera myCamera;
	Vector3 location;
	GameObject selectedItem;
	/// <summary>
	/// True while goToNextStep is changing steps, including its long waits; OnTouchBegin ignores
	/// taps until it is cleared.
	/// </summary>
	private bool stop;
	private Vector3 previousPosition;
	private Vector3 offset;
	private Vector3 curScreenPoint;
	private Vector3 curPosition;
	private RaycastHit hit;

	public LayerMask myLayer;
	/// <summary>
	/// Current step; stays -1 until the first goToNextStep run raises it to 0.
	/// </summary>
	int touchCount = -1;
	/// <summary>
	/// Starts true so Update does not advance a step before the mini-game has ever been on.
	/// </summary>
	bool isMiniGamePlayed = true;
	void Start () {
		myCamera = Camera.main;
		// Until this first run finishes touchCount is -1, which matches no case in OnTouchBegin,
		// so early taps do nothing.
		StartCoroutine (goToNextStep ());
	}

	void Update(){
		if(Input.GetMouseButtonDown(0))
		{
			OnTouchBegin();
		}
		// Fires once per mini-game: isMiniGamePlayed is only false after a frame with the
		// mini-game on. It restores the overlay, popup and circle and advances; within this class
		// this is the only way out of step 8, whose tap handler does not advance.
		if (!IronMiniGame.isMiniGameOn && !isMiniGamePlayed) {
			isMiniGamePlayed = true;
			blackTexture.DOColor (new Color (0f, 0f, 0f, 0.5f), 0.5f);
			dialogPopUp.SetActive (true);
			myCircle.enabled = true;
			StartCoroutine(goToNextStep());
		} else if (IronMiniGame.isMiniGameOn) {
			isMiniGamePlayed = false;
			blackTexture.color = new Color (1f, 1f, 1f, 0f);
			dialogPopUp.SetActive (false);
			myCircle.enabled = false;
		}
	}

	void OnTouchBegin()
	{
		// Puts the pointer's world point on this object's z so the circle bounds test and the ray
		// start on the tutorial's plane.
		location = myCamera.ScreenToWorldPoint (Input.mousePosition);
		location.z = transform.position.z;

		if (!stop) {
			RaycastHit hit;
			// Only colliders on myLayer are hit, at any distance.
			bool isHitOne = Physics.Raycast(location, Vector3.forward * 20f, out hit, Mathf.Infinity, (int)myLayer);

			// Most cases check that the hit collider's name equals the target's name (a name
			// match, not identity) and whether the target holds a bucket, then require the tap
			// inside myCircle. On success the hit object joins an instructor's path list, its
			// standing point gets OnTileClicked, and the next step starts.
			switch(touchCount){
			case 0:
				if (isHitOne) {
					// The loop continues after a match, so every entry that holds a bucket and
					// shares the hit collider's name starts its own advance.
					for (int i = 0; i < arrayOfInitBlocks.Length; i++) {
						if ((arrayOfInitBlocks [i].bucketObject != null) && (hit.collider.name == arrayOfInitBlocks [i].gameObject.name)) {
							if (myCircle.bounds.Contains (location)) {
								intructor1.arrayOfPathsToGo.Add (hit.collider.gameObject);
								if (hit.collider.GetComponent<TowardsItemMover> ()) {
									hit.collider.GetComponent<TowardsItemMover> ().myStandingPoint.OnTileClicked ();
								}
								StartCoroutine (goToNextStep ());
							}
						}
					}
				}
				break;
			case 1:
				if (isHitOne && belt1Mover.bucketObject == null && (hit.collider.name == belt1Mover.gameObject.name)) {
					if (myCircle.bounds.Contains (location)) {
						intructor1.arrayOfPathsToGo.Add (hit.collider.gameObject);
						if (hit.collider.GetComponent<TowardsItemMover> ()) {
							hit.collider.GetComponent<TowardsItemMover> ().myStandingPoint.OnTileClicked ();
						}
						StartCoroutine (goToNextStep ());
					}
				}
				break;
			case 2:
				// Step 2 needs no raycast hit: with the player's hands empty, a tap in the circle
				// fires downButton's onClick listeners.
				if (MainScript.instance.currentPlayer.GetComponent<LaundryGirlController> ().myBucket == null) {
					if (myCircle.bounds.Contains (location)) {
						downButton.GetComponent<Button> ().onClick.Invoke ();
						StartCoroutine (goToNextStep ());
					}
				}
				break;
			case 3:
				// Steps 3 to 9 route to intructor2, while steps 0, 1, 11 and 12 route to
				// intructor1.
				if (isHitOne && belt3Mover.bucketObject != null && (hit.collider.name == belt3Mover.gameObject.name)) {
					if (myCircle.bounds.Contains (location)) {
						intructor2.arrayOfPathsToGo.Add (hit.collider.gameObject);
						if (hit.collider.GetComponent<TowardsItemMover> ()) {
							hit.collider.GetComponent<TowardsItemMover> ().myStandingPoint.OnTileClicked ();
						}
						StartCoroutine (goToNextStep ());
					}
				}
				break;
			case 4:
				// Steps 4 and 5 both target the washing machine, 4 requiring it empty and 5
				// requiring a bucket in it; steps 6 and 7 do the same for the drying machine.
				if (isHitOne && washingMachine.bucketObject == null && (hit.collider.name == washingMachine.gameObject.name)) {
					if (myCircle.bounds.Contains (location)) {
						intructor2.arrayOfPathsToGo.Add (hit.collider.gameObject);
						if (hit.collider.GetComponent<TowardsItemMover> ()) {
							hit.collider.GetComponent<TowardsItemMover> ().myStandingPoint.OnTileClicked ();
						}
						StartCoroutine (goToNextStep ());
					}
				}
				break;
			case 5:
				if (isHitOne && washingMachine.bucketObject != null && (hit.collider.name == washingMachine.gameObject.name)) {
					if (myCircle.bounds.Contains (location)) {
						intructor2.arrayOfPathsToGo.Add (hit.collider.gameObject);
						if (hit.collider.GetComponent<TowardsItemMover> ()) {
							hit.collider.GetComponent<TowardsItemMover> ().myStandingPoint.OnTileClicked ();
						}
						StartCoroutine (goToNextStep ());
					}
				}
				break;
			case 6:
				if (isHitOne && dryingMachine.bucketObject == null && (hit.collider.name == dryingMachine.gameObject.name)) {
					if (myCircle.bounds.Contains (location)) {
						intructor2.arrayOfPathsToGo.Add (hit.collider.gameObject);
						if (hit.collider.GetComponent<TowardsItemMover> ()) {
							hit.collider.GetComponent<TowardsItemMover> ().myStandingPoint.OnTileClicked ();
						}
						StartCoroutine (goToNextStep ());
					}
				}
				break;
			case 7:
				if (isHitOne && dryingMachine.bucketObject != null && (hit.collider.name == dryingMachine.gameObject.name)) {
					if (myCircle.bounds.Contains (location)) {
						intructor2.arrayOfPathsToGo.Add (hit.collider.gameObject);
						if (hit.collider.GetComponent<TowardsItemMover> ()) {
							hit.collider.GetComponent<TowardsItemMover> ().myStandingPoint.OnTileClicked ();
						}
						StartCoroutine (goToNextStep ());
					}
				}
				break;
			case 8:
				// Step 8 only checks that the player carries a bucket and that any collider on
				// myLayer was hit; it tests no name and does not advance.
				if (isHitOne && MainScript.instance.currentPlayer.GetComponent<LaundryGirlController> ().myBucket != null) {
					if (myCircle.bounds.Contains (location)) {
						intructor2.arrayOfPathsToGo.Add (hit.collider.gameObject);
						if (hit.collider.GetComponent<TowardsItemMover> ()) {
							hit.collider.GetComponent<TowardsItemMover> ().myStandingPoint.OnTileClicked ();
						}
					}
				}
				break;
			case 9:
				if (isHitOne && packingMachine.bucketObject == null && (hit.collider.name == packingMachine.gameObject.name)) {
					if (myCircle.bounds.Contains (location)) {
						intructor2.arrayOfPathsToGo.Add (hit.collider.gameObject);
						Debug.Log(hit.collider.gameObject.name);
						if (hit.collider.GetComponent<TowardsItemMover> ()) {
							hit.collider.GetComponent<TowardsItemMover> ().myStandingPoint.OnTileClicked ();
						}
						StartCoroutine (goToNextStep ());
					}
				}
				break;
			case 10:
				// Step 10 fires upButton's onClick on any tap inside the circle, with no hit or
				// bucket check.
				if (myCircle.bounds.Contains (location)) {
					upButton.GetComponent<Button> ().onClick.Invoke ();
					StartCoroutine (goToNextStep ());
				}
				break;
			case 11:
				if (MainScript.instance.currentPlayer.GetComponent<LaundryGirlController> ().myBucket == null) {
					if(isHitOne && belt2Mover.bucketObject != null && (hit.collider.name == belt2Mover.gameObject.name)) {
						if (myCircle.bounds.Contains (location)) {
							intructor1.arrayOfPathsToGo.Add (hit.collider.gameObject);
							if (hit.collider.GetComponent<TowardsItemMover> ()) {
								hit.collider.GetComponent<TowardsItemMover> ().myStandingPoint.OnTileClicked ();
							}
							StartCoroutine (goToNextStep ());
						}
					}
				}
				break;
			case 12:
				// Final step: after handing the bucket to the delivery box it returns buttons and
				// instructor flags to their play settings and destroys the tutorial object, ending
				// further Update calls.
				if (MainScript.instance.currentPlayer.GetComponent<LaundryGirlController> ().myBucket != null) {
					if(isHitOne && deliveryBox.bucketObject == null && (hit.collider.name == deliveryBox.gameObject.name)) {
						if (myCircle.bounds.Contains (location)) {
							intructor1.arrayOfPathsToGo.Add (hit.collider.gameObject);
							if (hit.collider.GetComponent<TowardsItemMover> ()) {
								hit.collider.GetComponent<TowardsItemMover> ().myStandingPoint.OnTileClicked ();
							}
							upButton.SetActive (false);
							downButton.SetActive (true);
							intructor1.stop = false;
							intructor2.stop = true;
							pauseButton.SetActive (true);
							Destroy (this.gameObject);
						}
					}
				}
				break;
			}
		}
	}

	/// <summary>
	/// Coroutine that raises touchCount by one and stages that step; it is started from Start, from
	/// each advancing tap and from Update after the mini-game.
	/// </summary>
	IEnumerator goToNextStep(){
		// During this short wait stop is still false and touchCount unchanged, so taps are still
		// judged against the old step.
		yield return new WaitForSeconds (0.01f);
		stop = true;
		pauseButton.SetActive (false);
		// Skips the hide on the first run: touchCount goes from -1 to 0 and only dialog 0 is
		// shown.
		if (touchCount >= 0) {
			arrayOfDialog [touchCount].SetActive(false);
		}
		touchCount++;
		Mathf.Clamp (touchCount, 0, arrayOfDialog.Length - 1);
		arrayOfDialog [touchCount].SetActive(true);
		// Each case places the overlay, popup and circle for the new step; steps 3 to 10 sit
		// around local y -10, the rest around y 0.
		switch (touchCount) {
		case 0:
			blackTexture.transform.localPosition = new Vector3(0f,0,0f);
			dialogPopUp.transform.localPosition = new Vector3 (0.15f,-2.08f,0f);
			myCircle.transform.localPosition = new Vector3 (-1.02f,-0.03f,0f);
			yield return new WaitForSeconds (0.1f);
			intructor1.stop = true;
			intructor2.stop = true;
			upButton.SetActive (false);
			downButton.SetActive (false);
			break;
		case 1:
			blackTexture.transform.localPosition = new Vector3(0f,0,0f);
			dialogPopUp.transform.localPosition = new Vector3 (0.15f,0.17f,0f);
			myCircle.transform.localPosition = new Vector3 (2.24f,-2.02f,0f);
			break;
		case 2:
			blackTexture.transform.localPosition = new Vector3(0f,0,0f);
			dialogPopUp.transform.localPosition = new Vector3 (0.15f,-1.12f,0f);
			myCircle.transform.localPosition = new Vector3 (3.31f,1.53f,0f);
			// downButton appears only after a 1 s delay; step 2's tap in the circle then presses
			// it.
			yield return new WaitForSeconds (1f);
			downButton.SetActive (true);
			break;
		case 3:
			blackTexture.transform.localPosition = new Vector3(0f,-10f,0f);
			dialogPopUp.transform.localPosition = new Vector3 (0.15f,-12.01f,0f);
			myCircle.transform.localPosition = new Vector3 (-2.31f,-7.94f,0f);
			yield return new WaitForSeconds (0.2f);
			upButton.SetActive (false);
			downButton.SetActive (false);
			intructor1.stop = true;
			intructor2.stop = true;
			break;
		case 4:
			// Steps 4 to 7 clear the overlay and hide the popup while a machine works, wait 3, 10,
			// 2 and 10 seconds, then place the highlight for the next tap.
			blackTexture.DOColor (new Color (1f, 1f, 1f, 0f), 0.5f);
			dialogPopUp.SetActive (false);
			yield return new WaitForSeconds (3f);
			blackTexture.transform.localPosition = new Vector3(0f,-10f,0f);
			dialogPopUp.transform.localPosition = new Vector3 (0.15f,-8.29f,0f);
			myCircle.transform.localPosition = new Vector3 (0.77f,-10.78f,0f);
			break;
		case 5:
			blackTexture.DOColor (new Color (1f, 1f, 1f, 0f), 0.5f);
			dialogPopUp.SetActive (false);
			myCircle.enabled = false;
			yield return new WaitForSeconds (10f);
			myCircle.enabled = true;
			blackTexture.transform.localPosition = new Vector3(0f,-10f,0f);
			dialogPopUp.transform.localPosition = new Vector3 (0.15f,-8.29f,0f);
			myCircle.transform.localPosition = new Vector3 (0.77f,-10.78f,0f);
			break;
		case 6:
			blackTexture.DOColor (new Color (1f, 1f, 1f, 0f), 0.5f);
			dialogPopUp.SetActive (false);
			yield return new WaitForSeconds (2f);
			blackTexture.transform.localPosition = new Vector3(0f,-10f,0f);
			dialogPopUp.transform.localPosition = new Vector3 (0.15f,-10.86f,0f);
			myCircle.transform.localPosition = new Vector3 (0.01f,-8f,0f);
			break;
		case 7:
			blackTexture.DOColor (new Color (1f, 1f, 1f, 0f), 0.5f);
			dialogPopUp.SetActive (false);
			myCircle.enabled = false;
			yield return new WaitForSeconds (10f);
			myCircle.enabled = true;
			blackTexture.transform.localPosition = new Vector3(0f,-10f,0f);
			dialogPopUp.transform.localPosition = new Vector3 (0.15f,-10.86f,0f);
			myCircle.transform.localPosition = new Vector3 (0.01f,-8f,0f);
			break;
		case 8:
			blackTexture.transform.localPosition = new Vector3(0f,-10f,0f);
			dialogPopUp.transform.localPosition = new Vector3 (0.15f,-8.21f,0f);
			myCircle.transform.localPosition = new Vector3 (-2.17f,-12.39f,0f);
			break;
		case 9:
			blackTexture.transform.localPosition = new Vector3(0f,-10f,0f);
			dialogPopUp.transform.localPosition = new Vector3 (0.15f,-8.21f,0f);
			myCircle.transform.localPosition = new Vector3 (-4f,-10.95f,0f);
			// Step 9 clears stop before a one-frame yield, so taps are accepted one frame earlier
			// than in other steps.
			stop = false;
			yield return 0;
			break;
		case 10:
			blackTexture.transform.localPosition = new Vector3(0f,-10f,0f);
			dialogPopUp.transform.localPosition = new Vector3 (0.15f,-10f,0f);
			myCircle.transform.localPosition = new Vector3 (3.45f,-8.47f,0f);
			// Shown so that step 10's tap inside the circle can press it.
			upButton.SetActive (true);
			break;
		case 11:
			blackTexture.transform.localPosition = new Vector3(0f,0,0f);
			dialogPopUp.transform.localPosition = new Vector3 (0.15f,1.12f,0f);
			myCircle.transform.localPosition = new Vector3 (-1.83f,-2.81f,0f);
			yield return new WaitForSeconds (0.2f);
			upButton.SetActive (false);
			downButton.SetActive (true);
			intructor1.stop = true;
			intructor2.stop = true;
			break;
		case 12:
			blackTexture.transform.localPosition = new Vector3(0f,0,0f);
			dialogPopUp.transform.localPosition = new Vector3 (0.15f,1.12f,0f);
			myCircle.transform.localPosition = new Vector3 (-2.75f,-1.05f,0f);
			upButton.SetActive (false);
			downButton.SetActive (false);
			break;
		}
		// Runs after every case, including those that faded the overlay out, to bring it back,
		// show the popup and accept taps again.
		blackTexture.DOColor (new Color (1f, 1f, 1f, 0.5f), 0.5f);
		dialogPopUp.SetActive (true);
		stop = false;
}
}
