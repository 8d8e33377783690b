/*
 * Sets the machine's coin value from arrayOfPerMachineCoins, indexed by the saved IronObject
 * number.
 */
using UnityEngine;

public class ToolValueExtractor : MonoBehaviour
{
	public int[] arrayOfPerMachineCoins = new int[0];

	[HideInInspector]
	public int currentCoinsOfMachine;
	public AudioSource objectSound;

	void Start()
	{
		currentCoinsOfMachine = arrayOfPerMachineCoins[PlayerPrefs.GetInt("IronObject")];
	}
}
