/*
 * Sets up one machine from a saved level and drives its progress bar. Start reads the level stored
 * under playerPrefLinkedWith and, unless it is -1, enables the machine and picks its sprites,
 * duration and coin value from parallel arrays by that level. StartLoadingBar marks it working and
 * tweens the fill to full; ResetLoadingBar clears the flag, hides the bar and empties it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class WashingMachineController : MonoBehaviour {
	public GameObject machine;
	BoxCollider machineCollider;
	[Space(10)]
	public SpriteRenderer machineLayerout;
	public Sprite[] arrayOfMachineTexture = new Sprite[0];
	public SpriteRenderer machineCap;
	public Sprite[] arrayOfMachineCapTexture = new Sprite[0];
	public string playerPrefLinkedWith;
	[Space(10)]
	public GameObject loadingBarBg;
	public Image loadingBarFill;
	[Space(10)]
	[HideInInspector]public int currentTimeOfMachine;
	[HideInInspector]public int currentCoinsOfMachine;
	public int[] arrayOfPerMachineTime = new int[0];
	public int[] arrayOfPerMachineCoins = new int[0];
	[HideInInspector]public bool IsMachineWorking = false;
	[Header("Sounds")]
	public AudioSource machineSound;
	[Header("Particle System")]
	public ParticleSystem machinePS;

	void Start () {
		machineCollider = GetComponent <BoxCollider>();
		// GetInt returns 0 for a missing key, so an unsaved machine loads at level 0; only a
		// stored -1 skips setup. The level indexes all four arrays, so each needs an entry for
		// every stored level.
		int currentMachineLevel = PlayerPrefs.GetInt (playerPrefLinkedWith);
		if (currentMachineLevel != -1) {
			machine.SetActive (true);
			machineCollider.enabled = true;
			machineLayerout.sprite = arrayOfMachineTexture [currentMachineLevel];
			machineCap.sprite = arrayOfMachineCapTexture [currentMachineLevel];
			currentTimeOfMachine = arrayOfPerMachineTime [currentMachineLevel];
			currentCoinsOfMachine = arrayOfPerMachineCoins [currentMachineLevel];
		}
	}

	public void StartLoadingBar(){
		IsMachineWorking = true;
		loadingBarBg.SetActive (true);
		// Fills from the current amount to 1 over currentTimeOfMachine seconds; for example, a
		// time of 8 fills an empty bar in 8 seconds.
		loadingBarFill.DOFillAmount(1f,currentTimeOfMachine);
	}

	public void ResetLoadingBar(){
		IsMachineWorking = false;
		loadingBarBg.SetActive (false);
		loadingBarFill.fillAmount = 0f;
	}
}
