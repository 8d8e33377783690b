/*
 * Holds references to a standing point, a bucket and its place.
 */
using UnityEngine;
using DG.Tweening;

public class TowardsItemMover : MonoBehaviour
{
    public TurnToWall myStandingPoint;
    public GameObject bucketObject;
    public Transform backetPlace;
}
