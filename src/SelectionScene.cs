/*
 * Drives the level selection screen and holds, in static fields, the settings of the chosen level
 * for the gameplay scene to read. Start seeds default shop and mini-game values in PlayerPrefs the
 * first time, then shows an interstitial ad; LeftButton and RightButton slide every panel 960
 * units across to step between panels 1 to 3.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class SelectionScene : MonoBehaviour
{
	public static int selectedLevelNumber;
	public static int numberOfCustomers;
	public static int TotalCashToEarn;
	public static int TotalLevelTime;
	public static int numberOfOrdersToServe;

	public Transform[] arrayOfPanels = new Transform[3];
	public Button[] arrayOfLRButtons = new Button[2];
	public float speedOfScroll = 0.5f;


	private int currentPanelNumber = 1;


	void Start()
	{
		// Seeding runs only when washMachineAtPlace0 is missing: wash and drying slot 0 get 0,
		// slots 1 and 2 get -1, the first iron, sheet, floor, table and wall texture are marked
		// bought, and each mini-game count is set to 10.
		if (!PlayerPrefs.HasKey("washMachineAtPlace" + 0))
		{
			PlayerPrefs.SetInt("washMachineAtPlace" + 0, 0);
			PlayerPrefs.SetInt("washMachineAtPlace" + 1, -1);
			PlayerPrefs.SetInt("washMachineAtPlace" + 2, -1);

			PlayerPrefs.SetInt("dryingMachineAtPlace" + 0, 0);
			PlayerPrefs.SetInt("dryingMachineAtPlace" + 1, -1);
			PlayerPrefs.SetInt("dryingMachineAtPlace" + 2, -1);

			PlayerPrefs.SetInt("IronObjectBought" + 0, 1);
			PlayerPrefs.SetInt("ironSheetNumberBought" + 0, 1);
			PlayerPrefs.SetInt("floorNumberBought" + 0, 1);
			PlayerPrefs.SetInt("tableNumberBought" + 0, 1);
			PlayerPrefs.SetInt("wallTextureNumberBought" + 0, 1);

			PlayerPrefs.SetInt("miniGame1Count", 10);
			PlayerPrefs.SetInt("miniGame2Count", 10);
		}
		TsAdsManager.showFb();
	}

	public void LeftButton()
	{
		if(currentPanelNumber < 3){
			currentPanelNumber++;
			// Buttons stay disabled during the slide; each panel's tween re-enables them on
			// completion, and all tweens share speedOfScroll.
			for (int i = 0; i < arrayOfLRButtons.Length; i++)
			{
				arrayOfLRButtons[i].interactable = false;
			}
			for (int i = 0; i < arrayOfPanels.Length; i++)
			{
				arrayOfPanels[i].transform.DOLocalMoveX(arrayOfPanels[i].transform.localPosition.x - 960, speedOfScroll).OnComplete(() => {
					for (int j = 0; j < arrayOfLRButtons.Length; j++)
					{
						arrayOfLRButtons[j].interactable = true;
					}
				});
			}
		}
	}

	public void RightButton()
	{
		if (currentPanelNumber > 1)
		{
			currentPanelNumber--;
			for (int i = 0; i < arrayOfLRButtons.Length; i++)
			{
				arrayOfLRButtons[i].interactable = false;
			}
			for (int i = 0; i < arrayOfPanels.Length; i++)
			{
				arrayOfPanels[i].transform.DOLocalMoveX(arrayOfPanels[i].transform.localPosition.x + 960, speedOfScroll).OnComplete(() => {
					for (int j = 0; j < arrayOfLRButtons.Length; j++)
					{
						arrayOfLRButtons[j].interactable = true;
					}
				});
			}
		}
	}
}
