/*
 * Runs a Unity store screen that shows a main menu and opens one item page at a time, and it buys
 * or selects items against a coin balance saved in PlayerPrefs. Iron objects and the four
 * decoration kinds share one pattern: an unowned item costs coins and is flagged as bought, an
 * owned one is only selected, and the selected item's button is the one left non-interactable.
 * Washing and drying machines take two calls: first a model is chosen and its slot container
 * shown, then a slot button spends an owned unit or coins and saves which model sits in that slot.
 * Each purchase ends in a tweened popup that shows either a success line or a failure line.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class StoreManager : MonoBehaviour
{

	public GameObject MainMenu;
	public GameObject backButton;
	public GameObject closeButton;

	/// <summary>
	/// Objects hidden while the store is open and shown again when it closes.
	/// </summary>
	public GameObject[] arrayOfButtonsToHide = new GameObject[]{};


	[Header(" == For PopUp ==")]
	public GameObject purchasedPopUp;
	public GameObject successLine;
	public GameObject loseLine;


	[Header(" == For Upgrades ==")]
	[Header("For Washing Machine")]
	public GameObject washingMachinePage;
	/// <summary>
	/// Indexed by washer model number; the same index is used for the icon, the price tier and the
	/// saved owned-count key.
	/// </summary>
	public Button[] arrayOfWashingMachineButtons = new Button[]{};
	/// <summary>
	/// Icon per washer model, indexed by model number; slot images are also matched against these
	/// by sprite name.
	/// </summary>
	public Sprite[] washingMachineIcon = new Sprite[3];
	/// <summary>
	/// Model chosen by BuyWashingMachineAt and read later by SetWashingMachineToPlace, so a slot
	/// click only works after a model has been chosen.
	/// </summary>
	private int selectedMachineNumber;

	[Header("For Dryer Machine")]
	public GameObject DryerMachinePage;
	public Button[] arrayOfDryerMachineButtons = new Button[]{};
	public Sprite[] dryingMachineIcon = new Sprite[3];
	/// <summary>
	/// Dryer counterpart of selectedMachineNumber, set by BuyDryingMachineAt and read by
	/// SetDryingMachineToPlace.
	/// </summary>
	private int selectedDryerMachineNumber;

	[Header("For Ironing")]
	public GameObject ironObjectPage;
	public Button[] arrayOIronObjectButtons = new Button[]{};

	[Header(" == For Decoration ==")]
	[Header("For IronSheet Page")]
	public GameObject ironSheetPage;
	public Button[] arrayOfIronSheetButtons = new Button[]{};

	[Header("For Floor Page")]
	public GameObject floorPage;
	public Button[] arrayOfFloorButtons = new Button[]{};

	[Header("For Tables Page")]
	public GameObject tablesPage;
	public Button[] arrayOfTableButtons = new Button[]{};

	[Header("For Wall Page")]
	public GameObject wallPage;
	public Button[] arrayOfWallButtons = new Button[]{};




	#region Store Operations

	/// <summary>
	/// Restores the disabled, already-selected button on each single-choice page from the saved
	/// selection index. GetInt returns 0 for a missing key, so on a first run the first button of
	/// each list is disabled, and every saved index must be within its array's bounds. Machine
	/// pages are not restored here; their slot icons are filled in by BuyWashingMachineAt and
	/// BuyDryingMachineAt.
	/// </summary>
	void OnEnable ()
	{
		Debug.Log ("Store is Enabled");


		////For Ironing Items
		arrayOIronObjectButtons [PlayerPrefs.GetInt ("IronObject")].interactable = false;

		////For IronSheet
		arrayOfIronSheetButtons [PlayerPrefs.GetInt ("selectIronSheetNumber")].interactable = false;

		////For Floor
		arrayOfFloorButtons [PlayerPrefs.GetInt ("selectedFloorNumber")].interactable = false;

		////For Table
		arrayOfTableButtons [PlayerPrefs.GetInt ("selectedTableNumber")].interactable = false;

		////For Wall
		arrayOfWallButtons [PlayerPrefs.GetInt ("selectedWallTexture")].interactable = false;

	}

	void OnDisable ()
	{

		Debug.Log ("Store is Disabled");
	}

	/// <summary>
	/// Hides the outside buttons, then activates the store, which runs OnEnable, and then resets to
	/// the main menu so the store always opens there, whatever page was showing when it was last
	/// closed.
	/// </summary>
	public void EnableStore ()
	{
		for (int i = 0; i < arrayOfButtonsToHide.Length; i++)
		{
			arrayOfButtonsToHide [i].SetActive (false);
		}

		gameObject.SetActive (true);
		GoToMainPageAgain ();
	}

	/// <summary>
	/// Reverses EnableStore: deactivating runs OnDisable first, and then the hidden outside buttons
	/// are shown again.
	/// </summary>
	public void DisableStore ()
	{
		gameObject.SetActive (false);

		for (int i = 0; i < arrayOfButtonsToHide.Length; i++)
		{
			arrayOfButtonsToHide [i].SetActive (true);
		}

	}


	/// <summary>
	/// Each Enable*Page method hides the main menu, shows the back button and turns on its own
	/// page. It does not turn off the other pages, so it relies on GoToMainPageAgain having closed
	/// them.
	/// </summary>
	public void EnableWashingMachinePage ()
	{
		MainMenu.SetActive (false);
		backButton.SetActive (true);
		washingMachinePage.SetActive (true);
	}


	public void EnableDryingMachinePage ()
	{
		MainMenu.SetActive (false);
		backButton.SetActive (true);
		DryerMachinePage.SetActive (true);
	}

	public void EnableIronningPage ()
	{
		MainMenu.SetActive (false);
		backButton.SetActive (true);
		ironObjectPage.SetActive (true);
	}

	public void EnableIronSheetPage ()
	{
		MainMenu.SetActive (false);
		backButton.SetActive (true);
		ironSheetPage.SetActive (true);
	}

	public void EnableFloorPage ()
	{
		MainMenu.SetActive (false);
		backButton.SetActive (true);
		floorPage.SetActive (true);
	}

	public void EnableTablesPage ()
	{
		MainMenu.SetActive (false);
		backButton.SetActive (true);
		tablesPage.SetActive (true);
	}

	public void EnableWallPage ()
	{
		MainMenu.SetActive (false);
		backButton.SetActive (true);
		wallPage.SetActive (true);
	}

	/// <summary>
	/// Returns to the main menu and turns off all seven item pages, whichever one was open.
	/// </summary>
	public void GoToMainPageAgain ()
	{
		MainMenu.SetActive (true);
		backButton.SetActive (false);

		washingMachinePage.SetActive (false);
		DryerMachinePage.SetActive (false);
		ironObjectPage.SetActive (false);
		ironSheetPage.SetActive (false);
		floorPage.SetActive (false);
		tablesPage.SetActive (false);
		wallPage.SetActive (false);
	}

	#endregion



	/// <summary>
	/// Picks iron sheet x, buying it first if its bought flag is still 0. Example at price 250:
	/// with 300 coins and sheet 2 unbought, the coins become 50, the selection and the bought flag
	/// are saved, and button 2 is disabled. With 200 coins only the failure popup shows and nothing
	/// is saved. An owned sheet is selected for free and shows no popup.
	/// </summary>
	public void BuyIronSheetAt (int x)
	{

		int totalCoins = PlayerPrefs.GetInt ("coins");
		int ironSheetPrice = 250;

		// A missing key reads as 0, so every sheet starts unbought.
		if (PlayerPrefs.GetInt ("ironSheetNumberBought" + x) == 0) 
		{
			// Check for total coins
			if (totalCoins >= ironSheetPrice)
			{
				// Update Total Coins
				totalCoins = totalCoins - ironSheetPrice;
				PlayerPrefs.SetInt ("coins", totalCoins);


				///	Buy Ironsheet Here
				PlayerPrefs.SetInt ("selectIronSheetNumber", x);
				PlayerPrefs.SetInt ("ironSheetNumberBought" + x, 1);

				// Re-enabling every button and then disabling only x keeps exactly one button, the
				// current selection, non-interactable.
				for (int i = 0; i < arrayOfIronSheetButtons.Length; i++)
				{
					arrayOfIronSheetButtons [i].interactable = true;
				}

				arrayOfIronSheetButtons [x].interactable = false;
				ShowPurchaseSuccessPopUp ();
			}
			else
			{
				//	Show UnSufficiant Balance PopUp
				ShowPurchaseFailedPopUp ();
			}
		}
		else
		{
			// Owned branch: only the selection changes; no coins are spent and no popup is shown.
			PlayerPrefs.SetInt ("selectIronSheetNumber", x);
			for (int i = 0; i < arrayOfIronSheetButtons.Length; i++)
			{
				arrayOfIronSheetButtons [i].interactable = true;
			}

			arrayOfIronSheetButtons [x].interactable = false;
		}
	}

	/// <summary>
	/// Same buy-or-select flow as BuyIronSheetAt, at a price of 250, using the floor selection and
	/// bought-flag keys.
	/// </summary>
	public void BuyFloorAt (int x)
	{
		int totalCoins = PlayerPrefs.GetInt ("coins");
		int floorPrice = 250;

		if (PlayerPrefs.GetInt ("floorNumberBought" + x) == 0) 
		{
			// Check for total coins
			if (totalCoins >= floorPrice)
			{
				// Update Total Coins
				totalCoins = totalCoins - floorPrice;
				PlayerPrefs.SetInt ("coins", totalCoins);


				///	Buy Floor Here
				PlayerPrefs.SetInt ("selectedFloorNumber", x);
				PlayerPrefs.SetInt ("floorNumberBought" + x, 1);

				for (int i = 0; i < arrayOfFloorButtons.Length; i++)
				{
					arrayOfFloorButtons [i].interactable = true;
				}

				arrayOfFloorButtons [x].interactable = false;
				ShowPurchaseSuccessPopUp ();
			}
			else
			{
				//	Show UnSufficiant Balance PopUp
				ShowPurchaseFailedPopUp ();
			}
		}
		else
		{
			PlayerPrefs.SetInt ("selectedFloorNumber", x);
			for (int i = 0; i < arrayOfFloorButtons.Length; i++)
			{
				arrayOfFloorButtons [i].interactable = true;
			}

			arrayOfFloorButtons [x].interactable = false;
		}
	}

	/// <summary>
	/// Same buy-or-select flow as BuyIronSheetAt, at a price of 250, using the table keys.
	/// </summary>
	public void BuyTableAt (int x)
	{

		int totalCoins = PlayerPrefs.GetInt ("coins");
		int tablePrice = 250;

		if (PlayerPrefs.GetInt ("tableNumberBought" + x) == 0) 
		{
			// Check for total coins
			if (totalCoins >= tablePrice)
			{
				// Update Total Coins
				totalCoins = totalCoins - tablePrice;
				PlayerPrefs.SetInt ("coins", totalCoins);


				///	Buy Tables Here
				PlayerPrefs.SetInt ("selectedTableNumber", x);
				PlayerPrefs.SetInt ("tableNumberBought" + x, 1);

				for (int i = 0; i < arrayOfTableButtons.Length; i++)
				{
					arrayOfTableButtons [i].interactable = true;
				}

				arrayOfTableButtons [x].interactable = false;
				ShowPurchaseSuccessPopUp ();
			}
			else
			{
				//	Show UnSufficiant Balance PopUp
				ShowPurchaseFailedPopUp ();
			}
		}
		else
		{
			PlayerPrefs.SetInt ("selectedTableNumber", x);
			for (int i = 0; i < arrayOfTableButtons.Length; i++)
			{
				arrayOfTableButtons [i].interactable = true;
			}

			arrayOfTableButtons [x].interactable = false;
		}
	}

	/// <summary>
	/// Same buy-or-select flow as BuyIronSheetAt, at a price of 250, using the wall texture keys.
	/// </summary>
	public void BuyWallAt (int x)
	{
		int totalCoins = PlayerPrefs.GetInt ("coins");
		int wallPrice = 250;

		if (PlayerPrefs.GetInt ("wallTextureNumberBought" + x) == 0) 
		{
			// Check for total coins
			if (totalCoins >= wallPrice)
			{
				// Update Total Coins
				totalCoins = totalCoins - wallPrice;
				PlayerPrefs.SetInt ("coins", totalCoins);


				///	Buy IWall texture Here
				PlayerPrefs.SetInt ("selectedWallTexture", x);
				PlayerPrefs.SetInt ("wallTextureNumberBought" + x, 1);

				for (int i = 0; i < arrayOfWallButtons.Length; i++)
				{
					arrayOfWallButtons [i].interactable = true;
				}

				arrayOfWallButtons [x].interactable = false;
				ShowPurchaseSuccessPopUp ();
			}
			else
			{
				//	Show UnSufficiant Balance PopUp
				ShowPurchaseFailedPopUp ();
			}
		}
		else
		{
			PlayerPrefs.SetInt ("selectedWallTexture", x);
			for (int i = 0; i < arrayOfWallButtons.Length; i++)
			{
				arrayOfWallButtons [i].interactable = true;
			}

			arrayOfWallButtons [x].interactable = false;
		}
	}

	/// <summary>
	/// Same buy-or-select flow, except that the price rises with the index: 0 costs 500, 1 costs
	/// 1000 and 2 costs 1500. With 1200 coins, item 1 leaves 200 and item 2 fails.
	/// </summary>
	public void BuyIronAt (int x)
	{
		int totalCoins = PlayerPrefs.GetInt ("coins");
		int ironPrice = 0;

		switch (x) {
		case 0:
			ironPrice = 500;
			break;
		case 1:
			ironPrice = 1000;
			break;
		case 2:
			ironPrice = 1500;
			break;
		default:
			break;
		}

		// The bought flag is per index, so each iron is paid for only once; after that the else
		// branch just reselects it.
		if (PlayerPrefs.GetInt ("IronObjectBought" + x) == 0) 
		{
			// Check for total coins
			if (totalCoins >= ironPrice)
			{
				// Update Total Coins
				totalCoins = totalCoins - ironPrice;
				PlayerPrefs.SetInt ("coins", totalCoins);


				///	Buy Iron Object Here
				PlayerPrefs.SetInt ("IronObject", x);
				PlayerPrefs.SetInt ("IronObjectBought" + x, 1);

				for (int i = 0; i < arrayOIronObjectButtons.Length; i++)
				{
					arrayOIronObjectButtons [i].interactable = true;
				}

				arrayOIronObjectButtons [x].interactable = false;

				ShowPurchaseSuccessPopUp ();
			}
			else
			{
				//	Show UnSufficiant Balance PopUp
				ShowPurchaseFailedPopUp ();
			}

		}
		else
		{
			PlayerPrefs.SetInt ("IronObject", x);
			for (int i = 0; i < arrayOIronObjectButtons.Length; i++)
			{
				arrayOIronObjectButtons [i].interactable = true;
			}

			arrayOIronObjectButtons [x].interactable = false;
		}
	}





	#region Machine Placing Mechanism

	/// <summary>
	/// Starts placing washer model x. All model buttons are disabled so no other model can be
	/// picked mid-placement, and the chosen button swaps its Statics child for its PlaceContainer.
	/// Back and close are hidden so the player has to pick a slot, whose handler restores them.
	/// </summary>
	public void BuyWashingMachineAt (int x)
	{
		selectedMachineNumber = x;
		for (int i = 0; i < arrayOfWashingMachineButtons.Length; i++)
		{
			arrayOfWashingMachineButtons [i].interactable = false;
		}
		arrayOfWashingMachineButtons [x].transform.Find ("Statics").gameObject.SetActive (false);
		arrayOfWashingMachineButtons [x].transform.Find ("PlaceContainer").gameObject.SetActive (true);


		// Fills the container's first three slots from saved placements. Slot i's icon Image must
		// be child 0 of the container's child i.
		for (int i = 0; i < 3; i++)
		{
			// The default of -1 marks an empty slot; such a slot keeps whatever icon its Image
			// already has. A saved value of 2 shows washingMachineIcon[2].
			if (PlayerPrefs.GetInt ("washMachineAtPlace" + i, -1) != -1)
			{
				arrayOfWashingMachineButtons [x].transform.Find ("PlaceContainer").GetChild (i).GetChild (0).GetComponent<Image> ().sprite = washingMachineIcon [PlayerPrefs.GetInt ("washMachineAtPlace" + i)];
				arrayOfWashingMachineButtons [x].transform.Find ("PlaceContainer").GetChild (i).GetChild (0).GetComponent<Image> ().enabled = true;
			}
		}
			
		backButton.SetActive (false);
		closeButton.SetActive (false);
	}


	/// <summary>
	/// Set the WashingMachine into a place
	/// </summary>
	public void SetWashingMachineToPlace (int x)
	{
		// x is used only as the save key for the slot; the icon that changes comes from the UI
		// object the event system has selected, so x must match the clicked slot. The price
		// follows the same 500/1000/1500 tiers by model.
		int totalCoins = PlayerPrefs.GetInt ("coins");
		int machinePrice = 0;

		switch (selectedMachineNumber) {
		case 0:
			machinePrice = 500;
			break;
		case 1:
			machinePrice = 1000;
			break;
		case 2:
			machinePrice = 1500;
			break;
		default:
			break;
		}

		// Owned branch: one owned unit of the model is used up and no coins are spent. Example:
		// washingMachine1 is 2, so it becomes 1; if the slot showed model 0, washingMachine0 goes
		// up by one. No popup is shown.
		if (PlayerPrefs.GetInt ("washingMachine" + selectedMachineNumber) >= 1)
		{
			PlayerPrefs.SetInt ("washingMachine" + selectedMachineNumber, PlayerPrefs.GetInt ("washingMachine" + selectedMachineNumber) - 1);

			Image currentWashMachine = EventSystem.current.currentSelectedGameObject.transform.GetChild (0).GetComponent<Image> ();
			for (int i = 0; i < 3; i++)
			{
				// If the slot already shows a washer model, even the selected one, that model goes
				// back into its owned count before being replaced; matching is by sprite name, so
				// icons need distinct names, and an empty slot matches none of them.
				if (currentWashMachine.sprite.name == washingMachineIcon [i].name)
				{
					PlayerPrefs.SetInt ("washingMachine" + i, PlayerPrefs.GetInt ("washingMachine" + i) + 1);
					break;
				}
			}

			currentWashMachine.sprite = washingMachineIcon [selectedMachineNumber];
			currentWashMachine.enabled = true;


			// Saves the slot's model, so BuyWashingMachineAt can show it the next time a model is
			// chosen.
			PlayerPrefs.SetInt ("washMachineAtPlace" + x, selectedMachineNumber);


			// Ends placement mode: buttons are re-enabled, the chosen model's button goes back to
			// its Statics view, and back and close return.
			for (int i = 0; i < arrayOfWashingMachineButtons.Length; i++)
			{
				arrayOfWashingMachineButtons [i].interactable = true;
			}
			arrayOfWashingMachineButtons [selectedMachineNumber].transform.Find ("Statics").gameObject.SetActive (true);
			arrayOfWashingMachineButtons [selectedMachineNumber].transform.Find ("PlaceContainer").gameObject.SetActive (false);

			backButton.SetActive (true);
			closeButton.SetActive (true);
		}
		else
		{

			// No owned unit, so the model is bought outright. Example: 1200 coins for model 1
			// leaves 200. A machine replaced in the slot still goes back into its owned count, as
			// in the owned branch.
			if (totalCoins >= machinePrice)
			{
				// Update Total Coins
				totalCoins = totalCoins - machinePrice;
				PlayerPrefs.SetInt ("coins", totalCoins);

				Image currentWashMachine = EventSystem.current.currentSelectedGameObject.transform.GetChild (0).GetComponent<Image> ();
				for (int i = 0; i < 3; i++)
				{
					if (currentWashMachine.sprite.name == washingMachineIcon [i].name)
					{
						PlayerPrefs.SetInt ("washingMachine" + i, PlayerPrefs.GetInt ("washingMachine" + i) + 1);
						break;
					}
				}

				currentWashMachine.sprite = washingMachineIcon [selectedMachineNumber];
				currentWashMachine.enabled = true;

				PlayerPrefs.SetInt ("washMachineAtPlace" + x, selectedMachineNumber);




				for (int i = 0; i < arrayOfWashingMachineButtons.Length; i++)
				{
					arrayOfWashingMachineButtons [i].interactable = true;
				}
				arrayOfWashingMachineButtons [selectedMachineNumber].transform.Find ("Statics").gameObject.SetActive (true);
				arrayOfWashingMachineButtons [selectedMachineNumber].transform.Find ("PlaceContainer").gameObject.SetActive (false);

				backButton.SetActive (true);
				closeButton.SetActive (true);

				ShowPurchaseSuccessPopUp ();
			}
			else if (totalCoins < machinePrice)
			{

				// Not enough coins: nothing is saved and the slot icon is unchanged, but the UI
				// still leaves placement mode before the failure popup.
				for (int i = 0; i < arrayOfWashingMachineButtons.Length; i++)
				{
					arrayOfWashingMachineButtons [i].interactable = true;
				}
				arrayOfWashingMachineButtons [selectedMachineNumber].transform.Find ("Statics").gameObject.SetActive (true);
				arrayOfWashingMachineButtons [selectedMachineNumber].transform.Find ("PlaceContainer").gameObject.SetActive (false);

				backButton.SetActive (true);
				closeButton.SetActive (true);
				ShowPurchaseFailedPopUp ();
			}
		}

		// Logs the owned count of each of the three washer models after every placement attempt.
		for (int i = 0; i < 3; i++)
		{
			Debug.Log ("PlayerPrefs.GetInt (washingMachine + i)" + PlayerPrefs.GetInt ("washingMachine" + i) + "Count");
		}
	}


	#endregion


	#region Drying Machine Mechanism

	/// <summary>
	/// Dryer counterpart of BuyWashingMachineAt: it stores the model, locks the model buttons,
	/// opens the chosen button's slot container, fills the slots from the dryingMachineAtPlace keys
	/// (-1 meaning empty) and hides back and close.
	/// </summary>
	public void BuyDryingMachineAt (int x)
	{
		selectedDryerMachineNumber = x;
		for (int i = 0; i < arrayOfDryerMachineButtons.Length; i++)
		{
			arrayOfDryerMachineButtons [i].interactable = false;
		}
		arrayOfDryerMachineButtons [x].transform.Find ("Statics").gameObject.SetActive (false);
		arrayOfDryerMachineButtons [x].transform.Find ("PlaceContainer").gameObject.SetActive (true);


		for (int i = 0; i < 3; i++)
		{
			if (PlayerPrefs.GetInt ("dryingMachineAtPlace" + i, -1) != -1)
			{
				arrayOfDryerMachineButtons [x].transform.Find ("PlaceContainer").GetChild (i).GetChild (0).GetComponent<Image> ().sprite = dryingMachineIcon [PlayerPrefs.GetInt ("dryingMachineAtPlace" + i)];
				arrayOfDryerMachineButtons [x].transform.Find ("PlaceContainer").GetChild (i).GetChild (0).GetComponent<Image> ().enabled = true;
			}
		}

		backButton.SetActive (false);
		closeButton.SetActive (false);
	}

	/// <summary>
	/// Set the DryingMachine into a place
	/// </summary>
	public void SetDryingMachineToPlace (int x)
	{
		// As with washers, x is only the save key, the changed Image comes from the currently
		// selected UI object, and prices follow the 500/1000/1500 tiers.
		int totalCoins = PlayerPrefs.GetInt ("coins");
		int machinePrice = 0;

		switch (selectedDryerMachineNumber) {
		case 0:
			machinePrice = 500;
			break;
		case 1:
			machinePrice = 1000;
			break;
		case 2:
			machinePrice = 1500;
			break;
		default:
			break;
		}

		// Same rules as the washer placement: an owned dryer of the selected model is used first,
		// and the dryer already in the slot is returned to its owned count.
		if (PlayerPrefs.GetInt ("dryingMachine" + selectedDryerMachineNumber) >= 1)
		{
			PlayerPrefs.SetInt ("dryingMachine" + selectedDryerMachineNumber, PlayerPrefs.GetInt ("dryingMachine" + selectedDryerMachineNumber) - 1);

			Image currentDryingMachine = EventSystem.current.currentSelectedGameObject.transform.GetChild (0).GetComponent<Image> ();
			for (int i = 0; i < 3; i++)
			{
				if (currentDryingMachine.sprite.name == dryingMachineIcon [i].name)
				{
					PlayerPrefs.SetInt ("dryingMachine" + i, PlayerPrefs.GetInt ("dryingMachine" + i) + 1);
					break;
				}
			}

			currentDryingMachine.sprite = dryingMachineIcon [selectedDryerMachineNumber];
			currentDryingMachine.enabled = true;


			// Saves the slot's dryer model for BuyDryingMachineAt to display later.
			PlayerPrefs.SetInt ("dryingMachineAtPlace" + x, selectedDryerMachineNumber);


			for (int i = 0; i < arrayOfDryerMachineButtons.Length; i++)
			{
				arrayOfDryerMachineButtons [i].interactable = true;
			}
			arrayOfDryerMachineButtons [selectedDryerMachineNumber].transform.Find ("Statics").gameObject.SetActive (true);
			arrayOfDryerMachineButtons [selectedDryerMachineNumber].transform.Find ("PlaceContainer").gameObject.SetActive (false);

			backButton.SetActive (true);
			closeButton.SetActive (true);
		}
		else
		{

			// Buying branch: the coins are charged, the dryer replaced in the slot returns to its
			// owned count, and the placement is saved before the success popup.
			if (totalCoins >= machinePrice)
			{
				// Update Total Coins
				totalCoins = totalCoins - machinePrice;
				PlayerPrefs.SetInt ("coins", totalCoins);

				Image currentDryingMachine = EventSystem.current.currentSelectedGameObject.transform.GetChild (0).GetComponent<Image> ();
				for (int i = 0; i < 3; i++)
				{
					if (currentDryingMachine.sprite.name == dryingMachineIcon [i].name)
					{
						PlayerPrefs.SetInt ("dryingMachine" + i, PlayerPrefs.GetInt ("dryingMachine" + i) + 1);
						break;
					}
				}

				currentDryingMachine.sprite = dryingMachineIcon [selectedDryerMachineNumber];
				currentDryingMachine.enabled = true;

				PlayerPrefs.SetInt ("dryingMachineAtPlace" + x, selectedDryerMachineNumber);




				for (int i = 0; i < arrayOfDryerMachineButtons.Length; i++)
				{
					arrayOfDryerMachineButtons [i].interactable = true;
				}
				arrayOfDryerMachineButtons [selectedDryerMachineNumber].transform.Find ("Statics").gameObject.SetActive (true);
				arrayOfDryerMachineButtons [selectedDryerMachineNumber].transform.Find ("PlaceContainer").gameObject.SetActive (false);

				backButton.SetActive (true);
				closeButton.SetActive (true);

				ShowPurchaseSuccessPopUp ();
			}
			else if (totalCoins < machinePrice)
			{

				// Not enough coins: the UI leaves placement mode without changing the slot or
				// saving anything, then shows the failure popup.
				for (int i = 0; i < arrayOfDryerMachineButtons.Length; i++)
				{
					arrayOfDryerMachineButtons [i].interactable = true;
				}
				arrayOfDryerMachineButtons [selectedDryerMachineNumber].transform.Find ("Statics").gameObject.SetActive (true);
				arrayOfDryerMachineButtons [selectedDryerMachineNumber].transform.Find ("PlaceContainer").gameObject.SetActive (false);

				backButton.SetActive (true);
				closeButton.SetActive (true);
				ShowPurchaseFailedPopUp ();
			}
		}
	}

	#endregion


	#region PopUp Management

	/// <summary>
	/// Shows the success line and moves the popup to local Y -258 over one second. With SetLoops(2)
	/// and DOTween's default restart looping, the move plays twice, and OnComplete fires only after
	/// both loops, putting the popup back at Y -406 and hiding the line. The popup's x position is
	/// kept.
	/// </summary>
	void ShowPurchaseSuccessPopUp ()
	{
		successLine.SetActive (true);
		purchasedPopUp.transform.DOLocalMoveY (-258, 1, false).SetLoops (2).OnComplete (() => {
			purchasedPopUp.transform.localPosition = new Vector3 (purchasedPopUp.transform.localPosition.x, -406, 0);
			successLine.SetActive (false);
		});
	}

	/// <summary>
	/// Same tween as the success popup, but it shows and then hides the failure line instead.
	/// </summary>
	void ShowPurchaseFailedPopUp ()
	{
		loseLine.SetActive (true);
		purchasedPopUp.transform.DOLocalMoveY (-258, 1, false).SetLoops (2).OnComplete (() => {
			purchasedPopUp.transform.localPosition = new Vector3 (purchasedPopUp.transform.localPosition.x, -406, 0);
			loseLine.SetActive (false);
		});
	}



	#endregion
}
