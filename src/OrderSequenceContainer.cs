using UnityEngine;


/// <summary>
/// The array order is the order in which items must be done; each entry needs a tag and a
/// SpriteRenderer.
/// </summary>
public class OrderSequenceContainer : MonoBehaviour
{
	// This script is for counting the sequences of iteams a person wants.
	public GameObject[] arrayOfOrdersSequence;


}
