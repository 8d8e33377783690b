/*
 * Shows one customer's order above them and tracks its steps: ShowRandomOrder picks an order
 * object and queues the tags of its sequence items, and RemoveFromTaskList pops the front step and
 * hides that item's sprite, closing the pop-up when none are left.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class OrderController : MonoBehaviour
{

	public GameObject personWhosOrder;
	public bool isPassThroughtPackingMachine;
	public GameObject clothObject, wrapperObject;

	[Header("Pop Up Data")]
	public GameObject orderPopUp;

	public GameObject[] TotalOrders = new GameObject[0];
	public List<string> arrayOfOrderListToDo = new List<string>();
	[Space(10)]
	public int valueOfThisBucket;

	private Camera myCamera;

	private GameObject currentOrderToDo;

	void Start()
	{
		myCamera = Camera.main;
	}

	void Update()
	{
		orderPopUp.transform.LookAt(myCamera.transform);
	}

	public void ShowRandomOrder()
	{
		orderPopUp.transform.parent.DOScale(new Vector3(-1, 1, 1), 1);

		int index = Random.Range(0, TotalOrders.Length);

		// In level 1 the last order is forced while the tutorial counter is at most 2, and the
		// counter goes up by one each time.
		if (SelectionScene.selectedLevelNumber == 1 && MainScript.instance.tutorialOrder <= 2)
		{
			index = TotalOrders.Length - 1;
			MainScript.instance.tutorialOrder++;
		}

		currentOrderToDo = TotalOrders[index];
		currentOrderToDo.SetActive(true);

		int listCount = currentOrderToDo.GetComponent<OrderSequenceContainer>().arrayOfOrdersSequence.Length;

		for (int i = 0; i < listCount; i++)
		{
			arrayOfOrderListToDo.Add(currentOrderToDo.GetComponent<OrderSequenceContainer>().arrayOfOrdersSequence[i].tag);
		}
	}

	public void RemoveFromTaskList()
	{
		int listCount = currentOrderToDo.GetComponent<OrderSequenceContainer>().arrayOfOrdersSequence.Length;

		arrayOfOrderListToDo.RemoveAt(0);

		// Index of the item just removed: with 3 steps, removals leave counts 2, 1, 0 and hide
		// items 0, 1, 2.
		currentOrderToDo.GetComponent<OrderSequenceContainer>().arrayOfOrdersSequence[listCount - arrayOfOrderListToDo.Count - 1].GetComponent<SpriteRenderer>().enabled = false;

		if (arrayOfOrderListToDo.Count == 0){
			orderPopUp.SetActive(false);
		}

	}
}
