/*
 * Records the player's taps on tiles as a queue of up to eight path targets and marks each one
 * with a pooled, numbered circle. It then carries out the action for the front target each time
 * PerformAction is called. Taps are read in Update, but only while GamePlay's state is Playing and
 * stop is false. The first tap sends the player on their way through the tile's OnTileClicked, and
 * later taps are only queued. PerformAction branches on the front tile's tag to pick up, put down
 * or hand over the bucket held by currentPlayer's LaundryGirlController. SendToNextLocation then
 * drops that entry and its circle and sends the player to the next tile or back to idle. Washer
 * and dryer steps run as coroutines that call SendToNextLocation themselves after their delays, so
 * PerformAction returns early for them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Assertions;
using Random = UnityEngine.Random;

public class InstructorScript : MonoBehaviour
{
    /// <summary>
    /// Passed as the layer mask to Physics.Raycast in OnTouchBegin, so only colliders on these
    /// layers can become path targets.
    /// </summary>
    public LayerMask ElementLayer;

    [Header("For The Working System")]
    public GameObject countCircle; 
    /// <summary>
    /// Queue of tapped tiles; index 0 is the tile the player is heading to or acting on.
    /// OnTouchBegin caps it at eight, and each entry normally has a matching circle in
    /// arrayOfNumbering.
    /// </summary>
    public List<GameObject> arrayOfPathsToGo = new List<GameObject>();
    /// <summary>
    /// Fixed pool of number circles; an inactive entry counts as free for GetAOffObject.
    /// </summary>
    public GameObject[] arrayOfNumberContainer = new GameObject[10];
    /// <summary>
    /// Circles currently on screen, in tap order; each one's label is its index in this list.
    /// </summary>
    public List<GameObject>arrayOfNumbering = new List<GameObject>();
    /// <summary>
    /// While true, OnTouchBegin ignores every tap, so no path can be built.
    /// </summary>
    public bool stop = true;
	
	
    [Header("For The Camera Boundaries")]
    public Vector3 cameraPos;
    public Camera myCamera;

    /// <summary>
    /// World point of the last tap. OnTouchBegin and AddObjectToListAndRenumber each recompute it
    /// and give it their own z.
    /// </summary>
    private Vector3 location;
	/// <summary>
	/// The player object; PerformAction and the coroutines need a LaundryGirlController and an
	/// Animator on it.
	/// </summary>
	public GameObject currentPlayer;
	/// <summary>
	/// Most recently queued tile. OnTouchBegin compares against its name to stop the same tile
	/// being queued twice in a row.
	/// </summary>
	private GameObject lastObjectAdd;
	
	void Start () {
        myCamera = Camera.main;
        // The pool must exist before any tap, because AddObjectToListAndRenumber reads
        // arrayOfNumberContainer through GetAOffObject.
        GenerateNumberCircles();
    }
	
	void Update () {
	    if (GamePlay.instance.GameStates == GameState.Playing)
	    {
	        // GetMouseButtonDown is true only on the frame the button goes down, so holding the
	        // button queues just one tile.
	        if (Input.GetMouseButtonDown(0))
	        {
	            OnTouchBegin();
	        }
	    }
	}

    private void GenerateNumberCircles()
    {
        // Each clone is parented to this object and disabled at once, so it starts out free in the
        // pool.
        for (int i = 0; i < arrayOfNumberContainer.Length; i++)
        {
            var curCircle = Instantiate(countCircle, transform);
            arrayOfNumberContainer[i] = curCircle;
            curCircle.SetActive(false);
        }
    }

    /// <summary>
    /// Linear scan that returns the first inactive circle, or null when every slot is active.
    /// </summary>
    GameObject GetAOffObject()
    {
        for (int i = 0; i < arrayOfNumberContainer.Length; i++)
        {
            if (arrayOfNumberContainer[i].activeSelf==false)
            {
                return arrayOfNumberContainer[i];
            }
        }
        return null;
    }


    private void AddObjectToListAndRenumber()
    {
        // The point is recomputed from the mouse rather than reused from OnTouchBegin, and z is
        // then overwritten with -9 for the circle.
        location = myCamera.ScreenToWorldPoint(Input.mousePosition);
        location.z = -9;
        var selectedObj = GetAOffObject();
       // With no free circle the method returns early, so the tile stays queued in
       // arrayOfPathsToGo but nothing is shown for it.
       if (selectedObj==null)
       {
           return;
       }
        selectedObj.SetActive(true);
        arrayOfNumbering.Add(selectedObj); //send it to list
        selectedObj.transform.position = location; //set position
        
        // Labels are zero-based list positions, so three circles read 0, 1 and 2.
        var count = 0; //reNumber
        foreach (var item in arrayOfNumbering)
            item.GetComponentInChildren<UnityEngine.UI.Text>().text = (count++) + "";
    }


    /// <summary>
    /// Builds the rectangle the orthographic camera shows, centred on cameraPos. Example:
    /// orthographicSize 5 on a 1920x1080 screen gives a height of 10 and a width of about 17.78.
    /// </summary>
    public Bounds OrthographicBounds()
    {
        float aspect = (float) Screen.width / Screen.height;
        float size = myCamera.orthographicSize * 2;
        // The z size is zero, so Bounds.Contains passes only for points whose z equals
        // cameraPos.z. OnTouchBegin sets the tap's z to -10, so cameraPos.z must be -10 for any
        // tap to count.
        Bounds cameraBounds = new Bounds(cameraPos, new Vector3(size * aspect, size, 0));
        return cameraBounds;
    }

    /// <summary>
    /// Frees the front circle in step with SendToNextLocation removing the front path entry, then
    /// shifts the labels down. For example, 0,1,2 becomes 0,1. On an empty list it does nothing.
    /// </summary>
    private void RemoveObjectToListAndRenumber()
    {
        if (arrayOfNumbering.Count != 0)
        {
            var selectedObj = arrayOfNumbering[0];
            selectedObj.SetActive(false);
            arrayOfNumbering.RemoveAt(0);
            var count = 0; //reNumber
            foreach (var item in arrayOfNumbering)
                item.GetComponentInChildren<UnityEngine.UI.Text>().text = (count++) + "";
        }
    }


    /// <summary>
    /// Hides every active circle and clears both queues; lastObjectAdd keeps its value.
    /// </summary>
    public void EmptyTheNumberList()
    {
       //Empty the list
            for (int i = 0; i < arrayOfNumbering.Count; i++)
            {
                arrayOfNumbering[i].SetActive(false);
            }
            arrayOfNumbering.Clear();
            arrayOfPathsToGo.Clear();
    }
	
    private void OnTouchBegin()
    {
        location = myCamera.ScreenToWorldPoint(Input.mousePosition);
        // The ray starts at z -10 and runs along +z. This same z is the one
        // OrthographicBounds().Contains checks below.
        location.z = -10;
        RaycastHit hit;
        if (!stop)
        {
            // Only colliders on ElementLayer are hit, at any distance.
            if (Physics.Raycast(location, Vector3.forward * 20, out hit, Mathf.Infinity, ElementLayer))
            {
                // Rejects hits whose tap point lies outside the camera rectangle (see the z rule
                // on OrthographicBounds).
                if (OrthographicBounds().Contains(location))
                {
                   // The first tap both queues the tile and starts the walk: OnTileClicked goes to
                   // the tile's TowardsItemMover standing point, or else to its TurnToWall. The
                   // return keeps the tap from also running the append branch below.
                   if (arrayOfPathsToGo.Count==0)
                   {
                        arrayOfPathsToGo.Add(hit.collider.gameObject);//first button
                       lastObjectAdd = hit.collider.gameObject;
                       AddObjectToListAndRenumber();

                       if (hit.collider.GetComponent<TowardsItemMover>())
                       {
                           hit.collider.GetComponent<TowardsItemMover>().myStandingPoint.OnTileClicked();
                       }
                       else if (hit.collider.GetComponent<TurnToWall>())
                       {
                           hit.collider.GetComponent<TurnToWall>().OnTileClicked();
                       }
                       return;
                   }
                    // Later taps are only appended, up to eight entries. The check is by name, so
                    // a different tile with the same name is also refused, while A, B, A is
                    // allowed.
                    if (arrayOfPathsToGo.Count<8 && lastObjectAdd!=null)
                    {
                        if (null != lastObjectAdd && lastObjectAdd.name != hit.collider.name)
                        {
                            arrayOfPathsToGo.Add(hit.collider.gameObject);
                            lastObjectAdd = hit.collider.gameObject;
                            AddObjectToListAndRenumber();
                        }
                    }

                }  
            }
        }
    }

	/// <summary>
	/// Runs the action for arrayOfPathsToGo[0] and does nothing when the queue is empty.
	/// </summary>
	public void PerformAction()
	{
	    if (arrayOfPathsToGo.Count!=0)
	    {
	        var myCurrentBucket = currentPlayer.GetComponent<LaundryGirlController>().GetTheBucket();
	        // Stays "Untagged" when the player has no bucket or its order list is empty. No
	        // station tag is expected to match it, so every "putting" branch that compares it with
	        // the tile's tag then fails.
	        var whatIsInMyBucket = "Untagged";
	        if (myCurrentBucket!=null)
	        {
	            if (myCurrentBucket.GetComponent<OrderController>().arrayOfOrderListToDo.Count!=0)
	                whatIsInMyBucket = myCurrentBucket.GetComponent<OrderController>().arrayOfOrderListToDo[0];
	        }
	        var currentPathElement = arrayOfPathsToGo[0];
        
        
	        // If a case's conditions are not met, it reaches break and SendToNextLocation skips
	        // the step. Branches that return early must advance the queue themselves or leave it
	        // as it is.
	        switch (currentPathElement.tag)
	        {
	            case "WashingMachine":
	                // arrayOfRotations is indexed 0 to 3 across the cases, so it must hold four
	                // entries.
	                currentPlayer.transform.rotation = Quaternion.Euler(currentPlayer.GetComponent<LaundryGirlController>().arrayOfRotations[0]);
	                // Picking up needs an empty hand, a bucket parked in the machine and the
	                // machine not running.
	                if (!currentPlayer.GetComponent<LaundryGirlController>().hasBox)
	                {
	                    //picking
	                    if (currentPathElement.GetComponent<TowardsItemMover>().bucketObject!=null && 
	                        currentPathElement.GetComponent<WashingMachineController>().IsMachineWorking==false)
	                    {
	                        // The coroutine calls SendToNextLocation when it finishes, so this
	                        // returns rather than advancing now.
	                        StartCoroutine(PickingFromWashingMachine(currentPathElement));
	                        return;
	                    }
	                    
	                }
	                else
	                {
	                    //putting
	                    if (currentPathElement.GetComponent<TowardsItemMover>().bucketObject==null && whatIsInMyBucket == currentPathElement.tag)
	                    {
	                        // Each washer load counts the stored miniGame2Count down by one. When
	                        // it reaches 0, MiniGame2 opens and both counters are re-seeded with
	                        // Random.Range(30, 40), which gives 30 to 39 because the int upper
	                        // bound is excluded.
	                        PlayerPrefs.SetInt("miniGame2Count", PlayerPrefs.GetInt("miniGame2Count") - 1);
	                        if (PlayerPrefs.GetInt("miniGame2Count") == 0)
	                        {
	                            MainScript.instance.MiniGame2.SetActive(true);
	                            PlayerPrefs.SetInt("miniGame1Count",Random.Range(30, 40));
	                            PlayerPrefs.SetInt("miniGame2Count",Random.Range(30, 40));
	                            
	                            currentPlayer.GetComponent<LaundryGirlController>().SetToIdleState();
	                            currentPlayer.GetComponent<LaundryGirlController>().walkingSound.Stop();
                                
	                            // This return skips RemoveFromTaskList and the washing coroutine,
	                            // so the bucket stays in hand and the path entry is not removed.
	                            return;
	                        }
	                        // The order entry is removed before the coroutine starts, and the
	                        // coroutine later hides the bucket's popup.
	                        myCurrentBucket.GetComponent<OrderController>().RemoveFromTaskList();
	                        StartCoroutine(startWashingMachine(currentPathElement));
	                        return;
	                    }
	                }
	                break;
	            // Same pick-up and put-in rules as the washer, with no mini-game counter.
	            case "DryerMachine":
	                currentPlayer.transform.rotation = Quaternion.Euler(currentPlayer.GetComponent<LaundryGirlController>().arrayOfRotations[0]);
	                if (!currentPlayer.GetComponent<LaundryGirlController>().hasBox)
	                {
	                    //picking
	                    if (currentPathElement.GetComponent<TowardsItemMover>().bucketObject!=null &&
	                        currentPathElement.GetComponent<DryingMachineController>().IsMachineWorking==false)
	                    {
	                        StartCoroutine(PickingFromDryerMachine(currentPathElement));
	                        return;
	                    }
	                }
	                else
	                {
	                    //putting
	                    if(currentPathElement.GetComponent<TowardsItemMover>().bucketObject==null && whatIsInMyBucket == currentPathElement.tag)
	                    {
	                        myCurrentBucket.GetComponent<OrderController>().RemoveFromTaskList();
                            StartCoroutine(startDryingMachine(currentPathElement));
                            return;
	                    }
	                }
	                break;
	            case "Ironing":
	                // The iron step does not check hasBox; it relies on the tag match, which needs
	                // a bucket with a matching order entry.
	                currentPlayer.transform.rotation = Quaternion.Euler(currentPlayer.GetComponent<LaundryGirlController>().arrayOfRotations[2]);
	                if(currentPathElement.GetComponent<TowardsItemMover>().bucketObject==null && whatIsInMyBucket == currentPathElement.tag)
	                {
                        // Counts miniGame1Count down the same way as the washer counts
                        // miniGame2Count, and re-seeds both counters when it reaches zero.
                        PlayerPrefs.SetInt("miniGame1Count", PlayerPrefs.GetInt("miniGame1Count") - 1);
                        if (PlayerPrefs.GetInt("miniGame1Count") == 0)
                        {
                            MainScript.instance.MiniGame1.SetActive(true);
                            PlayerPrefs.SetInt("miniGame1Count", Random.Range(30, 40));
                            PlayerPrefs.SetInt("miniGame2Count", Random.Range(30, 40));


                            currentPlayer.GetComponent<LaundryGirlController>().SetToIdleState();
                            currentPlayer.GetComponent<LaundryGirlController>().walkingSound.Stop();
                            
                            return;
                        }
                
                        
	                    
	                    myCurrentBucket.GetComponent<OrderController>().RemoveFromTaskList();
	                    // The machine's coin value is read from the tile's parent and added to the
	                    // bucket before the iron mini-game opens. This return leaves the tile at
	                    // the front of arrayOfPathsToGo.
	                    myCurrentBucket.GetComponent<OrderController>().valueOfThisBucket +=
	                        currentPathElement.transform.parent.GetComponent<ToolValueExtractor>().currentCoinsOfMachine;
	                    currentPlayer.GetComponent<LaundryGirlController>().walkingSound.Stop();
	                    MainScript.instance.ironMiniGame.SetActive(true);
	                    return;
	                }
	                break;                         
	            case "ConveyorBelt":
	                // Belt_1 is only a drop-off point, and only when its arrayOfCurrentBuckets is
	                // empty.
	                if (currentPathElement.name=="Belt_1")
	                {
	                    currentPlayer.transform.rotation = Quaternion.Euler(currentPlayer.GetComponent<LaundryGirlController>().arrayOfRotations[1]);
	                    if (currentPlayer.GetComponent<LaundryGirlController>().hasBox)
	                    {
	                        if(currentPathElement.GetComponent<BeltMachinizm>().arrayOfCurrentBuckets.Count==0)
	                        {
	                            //put in Belt1
	                            var Bucket = currentPlayer.GetComponent<LaundryGirlController>().myBucket;
	                            currentPathElement.GetComponent<TowardsItemMover>().bucketObject= Bucket;
	                            // The bucket is parented to the tile's backetPlace and zeroed
	                            // there, then taken from the player before the belt receives it.
	                            Bucket.transform.parent = currentPathElement.GetComponent<TowardsItemMover>().backetPlace;
	                            Bucket.transform.localPosition = Vector3.zero;
	                            Bucket.transform.localRotation = Quaternion.Euler(Vector3.zero);
	                            currentPlayer.GetComponent<LaundryGirlController>().myBucket= null;
	                            currentPlayer.GetComponent<LaundryGirlController>().hasBox = false;

                                 // The direction argument is 1 here and -1 for the packing
                                 // machine.
                                 currentPathElement.GetComponent<BeltMachinizm>().AddToThisBelt(Bucket,1);
                            }
                           else
	                        {
	                            var currentBeltPath = currentPathElement.GetComponent<BeltMachinizm>();
	                            var errorPopUp = currentBeltPath.BeltFullError;
	                            errorPopUp.SetActive(true);
	                            // Tweening the popup to its own position changes nothing on screen
	                            // and serves as a one-second timer, whose OnComplete hides the
	                            // popup again.
	                            errorPopUp.transform.DOMove(errorPopUp.transform.position, 1).OnComplete(() =>
	                            {
	                                errorPopUp.SetActive(false);
	                            });

	                        }
	                    }
	                }
	                // Belt_2 and Belt_3 are pick-up points; only the facing direction and the sign
	                // passed to RemoveFromBelt differ between them.
	                if(currentPathElement.name=="Belt_3" || currentPathElement.name=="Belt_2")
	                {
	                    if (currentPathElement.name=="Belt_3")
	                    {
	                        currentPlayer.transform.rotation = Quaternion.Euler(currentPlayer.GetComponent<LaundryGirlController>().arrayOfRotations[3]);
	                    }
	                    else
	                    {
	                        currentPlayer.transform.rotation = Quaternion.Euler(currentPlayer.GetComponent<LaundryGirlController>().arrayOfRotations[2]);
	                    }
	                    if (!currentPlayer.GetComponent<LaundryGirlController>().hasBox)
	                    {
	                        if(currentPathElement.GetComponent<TowardsItemMover>().bucketObject!=null)
	                        {
	                            // myBucket must be set before PickUpTheBox, which parents whatever
	                            // myBucket holds to the player's hand.
	                            currentPlayer.GetComponent<LaundryGirlController>().myBucket =
	                                currentPathElement.GetComponent<TowardsItemMover>().bucketObject;
	                            currentPlayer.GetComponent<LaundryGirlController>().PickUpTheBox();
	                            currentPathElement.GetComponent<TowardsItemMover>().bucketObject = null;
	                            currentPlayer.GetComponent<LaundryGirlController>().hasBox = true;
	                            
	                            if (currentPathElement.name=="Belt_3")
	                            {
	                                // RemoveFromBelt is called on firstConnectedBelt, not on this
	                                // tile's belt, with +1 for Belt_3 and -1 for Belt_2.
	                                currentPathElement.GetComponent<BeltMachinizm>().firstConnectedBelt.RemoveFromBelt(
	                                    currentPlayer.GetComponent<LaundryGirlController>().myBucket,1);
	                            }
	                            else
	                            {
	                                currentPathElement.GetComponent<BeltMachinizm>().firstConnectedBelt.RemoveFromBelt(
	                                    currentPlayer.GetComponent<LaundryGirlController>().myBucket,-1);
	                            }

	                        }
	                    }
	                }
	                break;
	            case "PackingMachine":
	                currentPlayer.transform.rotation = Quaternion.Euler(currentPlayer.GetComponent<LaundryGirlController>().arrayOfRotations[2]);
	                int numberOfItemsInBox = -1;
	                if (currentPlayer.GetComponent<LaundryGirlController>().myBucket!=null)
	                {
	                    numberOfItemsInBox = currentPlayer.GetComponent<LaundryGirlController>().myBucket
	                        .GetComponent<OrderController>().arrayOfOrderListToDo.Count;
	                }
	                // Packing marks the bucket as packed, the flag that FinalPlacingPoint
	                // requires, and queues its customer with CustomerManager.
	                if (currentPlayer.GetComponent<LaundryGirlController>().hasBox)
	                {
	                    var Bucket = currentPlayer.GetComponent<LaundryGirlController>().myBucket;
	                    Bucket.GetComponent<OrderController>().isPassThroughtPackingMachine = true;
	                    Bucket.GetComponent<OrderController>().orderPopUp.SetActive(false);

	                    currentPathElement.GetComponent<TowardsItemMover>().bucketObject= Bucket;
	                    Bucket.transform.parent = currentPathElement.GetComponent<TowardsItemMover>().backetPlace;
	                    Bucket.transform.localPosition = Vector3.zero;
	                    Bucket.transform.localRotation = Quaternion.Euler(Vector3.zero);
	                    currentPlayer.GetComponent<LaundryGirlController>().myBucket= null;
	                    currentPlayer.GetComponent<LaundryGirlController>().hasBox = false;

	                    var customerObject = Bucket.GetComponent<OrderController>().personWhosOrder;
	                    CustomerManager.instance.AddCustomerToLastQueue(customerObject.transform);
	                   
	                    // A single 0.2-high jump in place, lasting 0.5 s after a 0.1 s delay. Only
	                    // after it does the wrapper appear and the bucket join the belt with -1.
	                    Bucket.transform.DOJump(Bucket.transform.position, 0.2f, 1, 0.5f).SetDelay(0.1f).OnComplete(()=>
	                    {
	                        Bucket.GetComponent<OrderController>().wrapperObject.SetActive(true);
	                        currentPathElement.GetComponent<BeltMachinizm>().AddToThisBelt(Bucket,-1);
	                    });
	                }
	                break;
	            // No action, but the entry is still consumed by SendToNextLocation below.
	            case "GridBox":
	                break;
			   
	            case "PlacingBoxes":
	                // Only the named delivery points change the facing; any other name keeps the
	                // current rotation.
	                if (currentPathElement.name=="DeliveryPoint (0)" || currentPathElement.name=="DeliveryPoint (1)")
	                {
	                    currentPlayer.transform.rotation = Quaternion.Euler(currentPlayer.GetComponent<LaundryGirlController>().arrayOfRotations[3]);
	                }
	                else if(currentPathElement.name=="DeliveryPoint (2)" || currentPathElement.name=="DeliveryPoint (3)" || 
	                         currentPathElement.name=="DeliveryPoint (4)" || currentPathElement.name=="DeliveryPoint (5)")
	                {
	                    currentPlayer.transform.rotation = Quaternion.Euler(currentPlayer.GetComponent<LaundryGirlController>().arrayOfRotations[0]);
	                }
	                // Acts as a swap spot: pick up when the hand is empty and the slot is full,
	                // put down when holding and the slot is empty.
	                if (!currentPlayer.GetComponent<LaundryGirlController>().hasBox)
	                {
	                    if(currentPathElement.GetComponent<TowardsItemMover>().bucketObject!=null)
	                    {
	                        currentPlayer.GetComponent<LaundryGirlController>().myBucket =
	                            currentPathElement.GetComponent<TowardsItemMover>().bucketObject;
	                        currentPlayer.GetComponent<LaundryGirlController>().PickUpTheBox();
	                        currentPathElement.GetComponent<TowardsItemMover>().bucketObject = null;
	                        currentPlayer.GetComponent<LaundryGirlController>().hasBox = true;
	                    }
	                }
	                else
	                {
	                    if (currentPathElement.GetComponent<TowardsItemMover>().bucketObject==null)
	                    {
	                        var Bucket = currentPlayer.GetComponent<LaundryGirlController>().myBucket;
	                        currentPathElement.GetComponent<TowardsItemMover>().bucketObject= Bucket;
	                        Bucket.transform.parent = currentPathElement.GetComponent<TowardsItemMover>().backetPlace;
	                        Bucket.transform.localPosition = Vector3.zero;
	                        Bucket.transform.localRotation = Quaternion.Euler(Vector3.zero);
	                        currentPlayer.GetComponent<LaundryGirlController>().myBucket= null;
	                        currentPlayer.GetComponent<LaundryGirlController>().hasBox = false;
	                    }
	                }
	                break;
	            // Pick-up only; holding a bucket here does nothing.
	            case "OrderPickingPlace":
	                if (currentPathElement.name=="DeliveryPoint (0)" || currentPathElement.name=="DeliveryPoint (1)")
	                {
	                    currentPlayer.transform.rotation = Quaternion.Euler(currentPlayer.GetComponent<LaundryGirlController>().arrayOfRotations[3]);
	                }
	                if (!currentPlayer.GetComponent<LaundryGirlController>().hasBox)
	                {
	                    var myChildBox = currentPathElement.GetComponent<TowardsItemMover>().bucketObject;
	                    if(myChildBox!=null)
	                    {
	                        currentPlayer.GetComponent<LaundryGirlController>().myBucket = myChildBox;
	                        currentPlayer.GetComponent<LaundryGirlController>().PickUpTheBox();
	                        currentPathElement.GetComponent<TowardsItemMover>().bucketObject = null;
	                        currentPlayer.GetComponent<LaundryGirlController>().hasBox = true;
	                        
	                        var renderers = myChildBox.GetComponentsInChildren<SpriteRenderer>();
	                        // Adds 50 to each sprite's sorting order, for example 3 becomes 53.
	                        // Each later pick-up here adds another 50.
	                        foreach (var item in renderers)
	                            item.sortingOrder = item.sortingOrder+50;
	                        
	                        // The ordering customer moves to z 10 over 3 seconds, and then
	                        // CustomerManager reorders the queue around them.
	                        myChildBox.GetComponent<OrderController>().personWhosOrder.transform.DOMoveZ(10,3)
	                            .OnComplete(() =>
	                            {
	                                CustomerManager.instance.ReArrangeQueue(myChildBox.GetComponent<OrderController>().personWhosOrder.transform);
	                            });

	                    }
	                }
	                break;
	            case "FinalPlacingPoint":
	                // Only packed buckets are accepted; an unpacked bucket stays in the player's
	                // hand.
	                if (currentPlayer.GetComponent<LaundryGirlController>().hasBox)
	                {
	                    var Bucket = currentPlayer.GetComponent<LaundryGirlController>().myBucket;
	                    if(Bucket.GetComponent<OrderController>().isPassThroughtPackingMachine)
	                    {
	                        currentPathElement.GetComponent<TowardsItemMover>().bucketObject= Bucket;
	                        Bucket.transform.parent = currentPathElement.GetComponent<TowardsItemMover>().backetPlace;
	                        Bucket.transform.localPosition = Vector3.zero;
	                        Bucket.transform.localRotation = Quaternion.Euler(Vector3.zero);
	                        currentPlayer.GetComponent<LaundryGirlController>().myBucket= null;
	                        currentPlayer.GetComponent<LaundryGirlController>().hasBox = false;
	                        
		                    Bucket.GetComponent<OrderController>().personWhosOrder.GetComponent<CustomerController>().myBucket = Bucket;  
		                    Bucket.GetComponent<OrderController>().personWhosOrder.GetComponent<CustomerController>().SendCharacterToHome();
		                    
		                    // The slot is cleared right after the bucket goes to the customer, so
		                    // it is free again at once.
		                    currentPathElement.GetComponent<TowardsItemMover>().bucketObject = null;
		                    
		                    // The served count and coins are added only when no order entries
		                    // remain. The coin amount is everything the machines and the iron
		                    // added to valueOfThisBucket.
		                    if(Bucket.GetComponent<OrderController>().arrayOfOrderListToDo.Count==0)
		                    {
			                    MainScript.instance.OneMoreCustomerServed();
			                    MainScript.instance.AddCoinsToMainCounter(Bucket.GetComponent<OrderController>().valueOfThisBucket);
		                    }
	                    }
	                }
	                break;
	        }
	        
	        //NextObject
	        SendToNextLocation();
        }
	}


	

    /// <summary>
    /// Precondition: arrayOfPathsToGo must not be empty, because RemoveAt(0) on an empty list
    /// throws ArgumentOutOfRangeException. It removes the path entry and the front circle together
    /// so both lists stay in step.
    /// </summary>
    public void SendToNextLocation()
    {
        arrayOfPathsToGo.RemoveAt(0);
        RemoveObjectToListAndRenumber();
        if (arrayOfPathsToGo.Count!=0)
        {
            var currentPathElement = arrayOfPathsToGo[0];
            
            // The new front tile is sent the same way as the first tap in OnTouchBegin.
            if (currentPathElement.GetComponent<TowardsItemMover>())
                {
                    currentPathElement.GetComponent<TowardsItemMover>().myStandingPoint.OnTileClicked();
                }
            else if (currentPathElement.GetComponent<TurnToWall>())
                {
                    currentPathElement.GetComponent<TurnToWall>().OnTileClicked();
                }
            
        }
        else
        {
            // When the path is used up, the player's walking sound stops and the matching idle
            // clip plays.
            currentPlayer.GetComponent<LaundryGirlController>().SetToIdleState();
        } 
       
    }
    /// <summary>
    /// Sets IsMachineWorking at once, so a later pick-up check sees the machine busy. The steps are
    /// 0.1 s wait, put-down animation, 1 s wait, bucket handover, advance the path, 1 s wait, then
    /// the run. For example, currentTimeOfMachine 5 means the machine goes back to idle about 7.11
    /// s after the start.
    /// </summary>
    private IEnumerator startWashingMachine(GameObject machine)
    {
        machine.GetComponent<WashingMachineController>().IsMachineWorking = true;
        yield return new WaitForSeconds(0.1f);
        currentPlayer.GetComponent<Animator>().Play("PuttingDownBucket");
        yield return new WaitForSeconds(1f);
        // Needs a "Machine" child with a "ClothesLayer" child under the machine; Transform.Find
        // returns null otherwise.
        machine.transform.Find("Machine").transform.Find("ClothesLayer").gameObject.SetActive(true);
        var Bucket = currentPlayer.GetComponent<LaundryGirlController>().myBucket;
        machine.GetComponent<TowardsItemMover>().bucketObject= Bucket;
        Bucket.transform.parent = machine.GetComponent<TowardsItemMover>().backetPlace;
        Bucket.transform.localPosition = Vector3.zero;
        Bucket.transform.localRotation = Quaternion.Euler(Vector3.zero);
        currentPlayer.GetComponent<LaundryGirlController>().myBucket= null;
        currentPlayer.GetComponent<LaundryGirlController>().hasBox = false;
        // Both the clothes and the popup are hidden while the bucket sits in the machine; picking
        // up shows them again.
        Bucket.GetComponent<OrderController>().clothObject.SetActive(false);
        Bucket.GetComponent<OrderController>().orderPopUp.SetActive(false);

        //send to next location
        SendToNextLocation();
        
        yield return new WaitForSeconds(1f);
        machine.GetComponent<Animator>().Play("WashingMachine_Working");
        machine.GetComponent<WashingMachineController>().machineSound.Play();
        machine.GetComponent<WashingMachineController>().machinePS.Play();
        // The run time is read before StartLoadingBar, and the wait adds 0.01 s to it.
        var currentTimeOfMachine =machine.GetComponent<WashingMachineController>().currentTimeOfMachine;
        machine.GetComponent<WashingMachineController>().StartLoadingBar();
        yield return new WaitForSeconds(currentTimeOfMachine+0.01f);
        machine.GetComponent<WashingMachineController>().ResetLoadingBar();
        machine.GetComponent<Animator>().Play("WashingMachine_Idle");
        machine.GetComponent<WashingMachineController>().machineSound.Stop();
        machine.GetComponent<WashingMachineController>().machinePS.Stop();
    }
    /// <summary>
    /// Takes about 2.1 s: 0.1 s wait, animation, 1 s wait, then the bucket moves to the player with
    /// the machine's coins added, then 1 s more before the clothes layer clears and the path
    /// advances.
    /// </summary>
    private IEnumerator PickingFromWashingMachine(GameObject machine)
    {
        yield return new WaitForSeconds(0.1f);
        currentPlayer.GetComponent<Animator>().Play("PuttingDownBucket");
        yield return new WaitForSeconds(1f);
        var Bucket = machine.GetComponent<TowardsItemMover>().bucketObject;
        machine.GetComponent<TowardsItemMover>().bucketObject= null;
        Bucket.GetComponent<OrderController>().valueOfThisBucket +=
        machine.GetComponent<WashingMachineController>().currentCoinsOfMachine;
        currentPlayer.GetComponent<LaundryGirlController>().myBucket= Bucket;
        currentPlayer.GetComponent<LaundryGirlController>().hasBox = true;
        Bucket.GetComponent<OrderController>().clothObject.SetActive(true);
        // The popup comes back only if order entries remain, so a finished order shows none.
        if(Bucket.GetComponent<OrderController>().arrayOfOrderListToDo.Count!=0)
        {
            Bucket.GetComponent<OrderController>().orderPopUp.SetActive(true);
        }
        currentPlayer.GetComponent<LaundryGirlController>().PickUpTheBox();
        yield return new WaitForSeconds(1f);
        machine.transform.Find("Machine").transform.Find("ClothesLayer").gameObject.SetActive(false);
        currentPlayer.GetComponent<LaundryGirlController>().SetToIdleState();



        //send to next location
        SendToNextLocation();
    }

    /// <summary>
    /// Same timeline as startWashingMachine, using DryingMachineController and the dryer's
    /// animation states.
    /// </summary>
    private IEnumerator startDryingMachine(GameObject machine)
    {
        machine.GetComponent<DryingMachineController>().IsMachineWorking = true;
        yield return new WaitForSeconds(0.1f);
        currentPlayer.GetComponent<Animator>().Play("PuttingDownBucket");
        yield return new WaitForSeconds(1f);
        machine.transform.Find("Machine").transform.Find("ClothesLayer").gameObject.SetActive(true);
        var Bucket = currentPlayer.GetComponent<LaundryGirlController>().myBucket;
        machine.GetComponent<TowardsItemMover>().bucketObject= Bucket;
        Bucket.transform.parent = machine.GetComponent<TowardsItemMover>().backetPlace;
        Bucket.transform.localPosition = Vector3.zero;
        Bucket.transform.localRotation = Quaternion.Euler(Vector3.zero);
        currentPlayer.GetComponent<LaundryGirlController>().myBucket= null;
        currentPlayer.GetComponent<LaundryGirlController>().hasBox = false;
        Bucket.GetComponent<OrderController>().clothObject.SetActive(false);
        Bucket.GetComponent<OrderController>().orderPopUp.SetActive(false);

        //send to next location
        SendToNextLocation();
        
        yield return new WaitForSeconds(1f);
        machine.GetComponent<Animator>().Play("DryerMachine_Working");
        machine.GetComponent<DryingMachineController>().machineSound.Play();
        machine.GetComponent<DryingMachineController>().machinePS.Play();
        var currentTimeOfMachine = machine.GetComponent<DryingMachineController>().currentTimeOfMachine;
        machine.GetComponent<DryingMachineController>().StartLoadingBar();
        yield return new WaitForSeconds(currentTimeOfMachine+0.01f);
        machine.GetComponent<DryingMachineController>().ResetLoadingBar();
        machine.GetComponent<Animator>().Play("DryerMachine_Idle");
        machine.GetComponent<DryingMachineController>().machineSound.Stop();
        machine.GetComponent<DryingMachineController>().machinePS.Stop();
    }
    /// <summary>
    /// Same sequence as PickingFromWashingMachine, adding the dryer's coins to the bucket.
    /// </summary>
    private IEnumerator PickingFromDryerMachine(GameObject machine)
    {
        yield return new WaitForSeconds(0.1f);
        currentPlayer.GetComponent<Animator>().Play("PuttingDownBucket");
        yield return new WaitForSeconds(1f);
        var Bucket = machine.GetComponent<TowardsItemMover>().bucketObject;
        machine.GetComponent<TowardsItemMover>().bucketObject= null;
        Bucket.GetComponent<OrderController>().valueOfThisBucket +=
            machine.GetComponent<DryingMachineController>().currentCoinsOfMachine;
        currentPlayer.GetComponent<LaundryGirlController>().myBucket= Bucket;
        currentPlayer.GetComponent<LaundryGirlController>().hasBox = true;
        Bucket.GetComponent<OrderController>().clothObject.SetActive(true);
        if(Bucket.GetComponent<OrderController>().arrayOfOrderListToDo.Count!=0)
        {
            Bucket.GetComponent<OrderController>().orderPopUp.SetActive(true);
        }
        currentPlayer.GetComponent<LaundryGirlController>().PickUpTheBox();
        yield return new WaitForSeconds(1f);
        machine.transform.Find("Machine").transform.Find("ClothesLayer").gameObject.SetActive(false);
        
        currentPlayer.GetComponent<LaundryGirlController>().SetToIdleState();
        
        
        
        //send to next location
        SendToNextLocation();
    }
}
