/*
 * Shows a drying machine at the level saved in PlayerPrefs and drives its progress bar while it
 * runs. The saved level indexes four parallel arrays for body sprite, cap sprite, run time and
 * coin reward. StartLoadingBar begins a run and ResetLoadingBar ends it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DryingMachineController : MonoBehaviour
{

    public GameObject machine;
    BoxCollider machineCollider;

    [Space(10)]
    public SpriteRenderer machineLayerout;
    public SpriteRenderer machineCap;

    public Sprite[] arrayOfMachineTexture = new Sprite[0];
    public Sprite[] arrayOfMachineCapTexture = new Sprite[0];
    public int[] arrayOfPerMachineTime = new int[0];
    public int[] arrayOfPerMachineCoins = new int[0];

    [Space(10)]
    [HideInInspector] public int currentTimeOfMachine;
    [HideInInspector] public int currentCoinsOfMachine;

    public string playerPrefLinkedWith;

    [HideInInspector] public bool IsMachineWorking;
    [Space(10)]
    public GameObject loadingBarBg;
    public Image loadingBarFill;

    [Header("Sounds")]
    public AudioSource machineSound;

    [Header("Particle System")]
    public ParticleSystem machinePS;

    void Start()
    {
        machineCollider = GetComponent<BoxCollider>();

        // A missing key reads as 0, so the machine shows at level 0. A stored -1 leaves the
        // machine inactive and its collider untouched.
        int currentMachineLevel = PlayerPrefs.GetInt(playerPrefLinkedWith);
        if (currentMachineLevel != -1)
        {
            machine.SetActive(true);
            machineCollider.enabled = true;

            machineLayerout.sprite = arrayOfMachineTexture[currentMachineLevel];
            machineCap.sprite = arrayOfMachineCapTexture[currentMachineLevel];
            currentTimeOfMachine = arrayOfPerMachineTime[currentMachineLevel];
            currentCoinsOfMachine = arrayOfPerMachineCoins[currentMachineLevel];
        }
    }

    public void StartLoadingBar()
    {
        IsMachineWorking = true;
        loadingBarBg.SetActive(true);
        // The fill tweens to 1 over currentTimeOfMachine seconds, so a value of 5 fills the bar in
        // five seconds.
        loadingBarFill.DOFillAmount(1, currentTimeOfMachine);
    }

    public void ResetLoadingBar()
    {
        IsMachineWorking = false;
        loadingBarBg.SetActive(false);
        // Cleared to 0 so the next StartLoadingBar tween fills from empty.
        loadingBarFill.fillAmount = 0;
    }
}
