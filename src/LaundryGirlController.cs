/*
 * Keeps the player character's carrying state and animations. hasBox chooses between the plain and
 * "WithClothes" idle and walk clips, and PickUpTheBox parents myBucket to rightHand at a fixed
 * offset. Update plays a random dance after timeToShowDance seconds of standing still with empty
 * hands.
 */
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class LaundryGirlController : MonoBehaviour {
    [HideInInspector]
    public bool hasBox;
    private Animator myAnimator;
    private PlayerAStar myCharacterPathController;
	
	[Header("For Bucket Machanism")]
	public Transform rightHand;
	public GameObject myBucket;
	public Vector3 bucketPositionInHand;
	public Vector3 bucketRotationInHand;
	
	[Header("For Dance")]
	public float timeToShowDance;
	float timeRemaining;
    public string[] danceNames;
    
    [Header("Sounds")]
    public AudioSource walkingSound;
	
	public Vector3[] arrayOfRotations = new Vector3[4];
	
	void Start ()
    {
        myAnimator = GetComponent<Animator>();
        myCharacterPathController = GetComponent<PlayerAStar>();
        timeRemaining = timeToShowDance;
    }
	

	void Update ()
    {
		if (hasBox == false)
		{
		    // While isPathUpdated is false the character counts as standing still. Any frame with
		    // a path resets the timer, so the dance needs timeToShowDance seconds of uninterrupted
		    // standing.
		    if (myCharacterPathController.isPathUpdated == false)
		    {
		        timeRemaining -= Time.deltaTime;
		        if (timeRemaining <= 0)
		        {
		            timeRemaining = timeToShowDance;
		            if (hasBox == false)
		                myAnimator.Play(danceNames[Random.Range(0, danceNames.Length)]);
		        }
		    }
		    else
		    {
		        timeRemaining = timeToShowDance;
		    }
		}
    }

    public void SetToIdleState()
    {
        walkingSound.Stop();
        if (hasBox == false)
            myAnimator.Play("Idle");
        else
            myAnimator.Play("IdleWithClothes");
    }
    public void SetToWalkingState()
    {
        walkingSound.Play();
        if (hasBox == false)
            myAnimator.Play("Walking");
        else
            myAnimator.Play("WalkingWithClothes");
    }
	/// <summary>
	/// myBucket must be assigned before this call, because it is moved into rightHand at
	/// bucketPositionInHand and bucketRotationInHand.
	/// </summary>
	public void PickUpTheBox()
	{
		myBucket.transform.parent = rightHand;
		
		myBucket.transform.localPosition  = bucketPositionInHand;
		myBucket.transform.localRotation  = Quaternion.Euler(bucketRotationInHand);
	}
	
	public GameObject GetTheBucket()
	{
	    return myBucket;
	}
}
