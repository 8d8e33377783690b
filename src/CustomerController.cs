/*
 * Drives one customer: assigning myCurrentState starts its movement, so the setter is the entry
 * point rather than a plain store. Serving walks it to desPos over 3 seconds, then sets its bucket
 * on DeskPoint, gives the bucket to the TowardsItemMover on DeskPoint's parent and asks the
 * bucket's OrderController for a random order. beingServed puts the bucket in the right hand,
 * turns the customer, walks it to HomePoint and deactivates it. The Animator is cached in Awake,
 * so the state must not be set before then.
 */
using UnityEngine;
using DG.Tweening;
public class CustomerController : MonoBehaviour {

    public Material[] arrayOfCustomerTextures;

    public CustomerStates myCurrentState
    {
        get{
            return currentState;
        }
        
        set
        {
            currentState = value;
            // The actions run on every assignment, even when the new value equals the old one.
            if (currentState == CustomerStates.Serving)  GoToTableFront();
            if (currentState == CustomerStates.beingServed ) SendCharacterToHome();
        }
    }
    [HideInInspector]
    public Vector3 desPos;

    [HideInInspector]
    public Transform DeskPoint;
    
    public Transform endDeskPoint;
    public Transform HomePoint;

    CustomerStates currentState;
    Animator myAnimator;

    #region ForBuckets
    [Header("For Bucket Machanism")]
    public Transform rightHand;
    public GameObject myBucket;
    public Vector3 bucketPositionInHand;
    public Vector3 bucketRotationInHand;
    #endregion

    #region Walking Sound
    [Header("Sound")]
    public AudioSource walkingSound;
    #endregion
    public Vector3[] arrayOfRotation = new Vector3[4];

    void Awake ()
    {
        myAnimator = GetComponent<Animator>();
    }

    // Use this for initialization
    void Start () {
        SetRandomTexture();
    }

    #region Go To Different Positions
    void GoToTableFront ()
    {
        walkingSound.Play();
        myAnimator.Play("WalkingWithClothes");

        transform.DOMove(desPos, 3).OnComplete(() => {
            myAnimator.Play("Idle");
            walkingSound.Stop();
            GenerateARandomOrder();
        });
    }

    void PickUpTheBox ()
    {
        myBucket.transform.parent = rightHand;
        myBucket.transform.localPosition = bucketPositionInHand;
        myBucket.transform.localRotation = Quaternion.Euler(bucketRotationInHand);
    }

    public void SendCharacterToHome ()
    {
        PickUpTheBox();
        transform.rotation = Quaternion.Euler(arrayOfRotation[2]);
        transform.DOMove(HomePoint.position, 3).SetDelay(0.2f).OnStart(() => {
            myAnimator.Play("WalkingWithClothes");
        }).OnComplete(() => {
            gameObject.SetActive(false);
        });

        // The queue is told at once, not when the walk home finishes.
        CustomerManager.instance.RemoveCustomerToLastQueue();
    }
    #endregion

    public void SetRandomTexture () {
        // One material is picked for every skinned mesh; an empty array makes the index throw,
        // since Random.Range(0, 0) returns 0.
        int randNum = Random.Range(0, arrayOfCustomerTextures.Length);

        SkinnedMeshRenderer[] arrayOfSkinnedMesh = GetComponentsInChildren<SkinnedMeshRenderer>();

        foreach (SkinnedMeshRenderer currMesh in arrayOfSkinnedMesh) {
            currMesh.sharedMaterial = arrayOfCustomerTextures[randNum];
        }
    }

    void GenerateARandomOrder () {
        myBucket.transform.parent = null;
        myBucket.transform.parent = DeskPoint;
        myBucket.transform.localPosition = Vector3.zero;
        myBucket.transform.localRotation = Quaternion.Euler(Vector3.zero);
        DeskPoint.parent.GetComponent<TowardsItemMover>().bucketObject = myBucket;
        myBucket.GetComponent<OrderController>().ShowRandomOrder();
    }
}
