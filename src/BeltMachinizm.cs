/*
 * Moves bucket objects along a belt and queues them at evenly spaced slots behind an end point.
 * Adding a bucket tweens it to desPoint, snaps it onto startingTeleportationPoint, then tweens it
 * to its slot. Removing one re-tweens every remaining bucket to its new slot. The list order is
 * the queue order, and the bucket at index 0 is parented to endingTeleportationPoint and handed to
 * secondConnectedBelt as its bucketObject.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

public class BeltMachinizm : MonoBehaviour {

    public float timeToMoveBuckets;
    public Transform desPoint;

    public Vector3 distanceBetweenBuckets;
    public List<GameObject> arrayOfCurrentBuckets = new List<GameObject>();

    #region Connected Belt Settings
    [Header("For The Second Belt")]
    public BeltMachinizm firstConnectedBelt;
    public TowardsItemMover secondConnectedBelt;
    #endregion

    public Transform startingTeleportationPoint;
    public Transform endingTeleportationPoint;
    public GameObject BeltFullError;

    #region Add And Remove From The list
    public void AddToThisBelt (GameObject bucket, int direction) {
        arrayOfCurrentBuckets.Add(bucket);
        UpdateObjectPositions(bucket, direction);
    }

    public void RemoveFromBelt (GameObject bucket, int direction) {
        arrayOfCurrentBuckets.Remove(bucket);
        UpdateAllBucketPositions(direction);
    }
    #endregion

    void UpdateObjectPositions (GameObject currentBucket, int direction) {
        // The slot index is fixed when the bucket is added, as its list position, so the first
        // bucket gets 0.
        int currentNumber = arrayOfCurrentBuckets.Count - 1;

        currentBucket.transform.DOMove(desPoint.position, timeToMoveBuckets).OnComplete(() => {
            currentBucket.transform.parent = startingTeleportationPoint;
            currentBucket.transform.localPosition = Vector3.zero;
            currentBucket.transform.localRotation = Quaternion.Euler(Vector3.zero);
            // The slot offset grows by one spacing per index: with distanceBetweenBuckets (0,0,1),
            // direction 1 and index 2, the target is the end point minus (0,0,2), while direction
            // -1 lines the buckets up the other way.
            currentBucket.transform.DOMove(endingTeleportationPoint.position - (direction * (distanceBetweenBuckets * currentNumber)), timeToMoveBuckets).OnComplete(() => {
                if (currentNumber == 0) {
                    secondConnectedBelt.bucketObject = currentBucket;
                    currentBucket.transform.parent = endingTeleportationPoint;
                    currentBucket.transform.localPosition = Vector3.zero;
                    currentBucket.transform.localRotation = Quaternion.Euler(Vector3.zero);
                }
            });
        });
    }

    void UpdateAllBucketPositions (int direction) {
        for (int i = 0; i < arrayOfCurrentBuckets.Count; i++) {
            GameObject currentBucket = arrayOfCurrentBuckets[i];
            int number = i;

            // Stops any tween still running on this bucket, so a bucket still heading for desPoint
            // goes straight to its new slot without passing the teleport points.
            currentBucket.transform.DOKill();

            currentBucket.transform.DOMove(endingTeleportationPoint.position - (direction * (distanceBetweenBuckets * number)), timeToMoveBuckets).OnComplete(() => {
                if (number == 0) {
                    secondConnectedBelt.bucketObject = currentBucket;
                    currentBucket.transform.parent = endingTeleportationPoint;
                    currentBucket.transform.localPosition = Vector3.zero;
                    currentBucket.transform.localRotation = Quaternion.Euler(Vector3.zero);
                }
            });
        }
    }
}
