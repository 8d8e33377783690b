/*
 * Spawns customers on a timer into several parallel queue lines and keeps each line's members
 * lined up. One line index ties together a respawn point, a destination, a basket placement point
 * and a list of queued transforms, so the destination and basket arrays need at least as many
 * entries as there are respawn points. Update calls CreateCustomer every timeToCreateCustomer
 * seconds. The public ReArrangeQueue closes the gap when a customer leaves a line. A separate end
 * line is kept through AddCustomerToLastQueue and RemoveCustomerToLastQueue.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class CustomerManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so other scripts can read it from their own Start.
    /// </summary>
    public static CustomerManager instance;
    public GameObject[] arrayOfCustomers;

    [Header("For the Positioning")]
    public Transform[] arrayOfRespawnPoints;
    public Transform[] arrayOfDestinationPlaces;
    public Transform[] arrayOfBacketPlacementPoints;

    float timeRemaining;

    [Header("For the Queue Lines")]
    List<Transform>[] arrayOfQueues;
    /// <summary>
    /// A line counts as full for isAllQueueFilled only when its count equals this value exactly.
    /// </summary>
    public int QueueLineLimit;
    public float timeToCreateCustomer = 2;

    /// <summary>
    /// Starts at -1 so the first random pick is never rejected as a repeat.
    /// </summary>
    int previousCustomerNumber = -1;



    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        int arrayOfQueueSize = arrayOfRespawnPoints.Length;
        arrayOfQueues = new List<Transform>[arrayOfQueueSize];
        for (int i = 0; i < arrayOfQueueSize; i++)
        {
            arrayOfQueues[i] = new List<Transform>();
        }

        timeRemaining = timeToCreateCustomer;
    }

    void Update()
    {
        timeRemaining = timeRemaining - Time.deltaTime;
        if (timeRemaining <= 0)
        {
            timeRemaining = timeToCreateCustomer;
            CreateCustomer();
        }
    }

    void CreateCustomer()
    {
        // This guard must come first: GenerateAPlaceLine keeps retrying until it finds a line
        // below the limit.
        if (isAllQueueFilled())
        {
            return;
        }

        previousCustomerNumber = GenerateRandomPerson();
        int spawnPointNumber = GenerateAPlaceLine();

        GameObject customer = Instantiate(arrayOfCustomers[previousCustomerNumber], transform);
        customer.SetActive(true);
        customer.transform.position = arrayOfRespawnPoints[spawnPointNumber].position;
        customer.GetComponent<CustomerController>().desPos = arrayOfDestinationPlaces[spawnPointNumber].position;
        customer.GetComponent<CustomerController>().DeskPoint = arrayOfBacketPlacementPoints[spawnPointNumber];
        // On an empty line the customer is set to Serving at once and nothing is tweened here.
        // Otherwise it walks to the slot behind the current members.
        if (arrayOfQueues[spawnPointNumber].Count == 0)
        {
            customer.GetComponent<CustomerController>().myCurrentState = CustomerStates.Serving;
        }
        else
        {
            // With two customers already in line, the slot is the destination plus (-1.4, 0.8, 0),
            // reached over 3 seconds.
            Vector3 offset = new Vector3(-0.7f, 0.4f, 0);
            customer.GetComponent<CustomerController>().walkingSound.Play();
            customer.GetComponent<Animator>().Play("WalkingWithClothes");
            customer.transform.DOMove(arrayOfDestinationPlaces[spawnPointNumber].position + offset * (arrayOfQueues[spawnPointNumber].Count), 3).OnComplete(() =>
            {
                customer.GetComponent<CustomerController>().walkingSound.Stop();
                customer.GetComponent<Animator>().Play("IdleWithClothes");
            });
        }
        // Added after the slot is computed, so the count used above is the new customer's
        // zero-based place in line.
        arrayOfQueues[spawnPointNumber].Add(customer.transform);
    }

    int GenerateRandomPerson()
    {
        // Redraws while the pick equals the previous one. A single prefab is allowed to repeat,
        // because the extra length check stops the retry.
        int randomUnit = UnityEngine.Random.Range(0, arrayOfCustomers.Length);
        if (previousCustomerNumber == randomUnit && arrayOfCustomers.Length > 1)
        {
            return GenerateRandomPerson();
        }
        return randomUnit;
    }

    int GenerateAPlaceLine()
    {
        // Retries random lines until one is below QueueLineLimit.
        int randomQueue = Random.Range(0, arrayOfRespawnPoints.Length);
        if (arrayOfQueues[randomQueue].Count >= QueueLineLimit)
        {
            return GenerateAPlaceLine();
        }
        return randomQueue;
    }

    bool isAllQueueFilled()
    {
        int arrayOfQueueSize = arrayOfQueues.Length;
        int filledQueues = 0;
        for (int i = 0; i < arrayOfQueueSize; i++)
        {
            if (arrayOfQueues[i].Count == QueueLineLimit)
            {
                filledQueues++;
            }
        }

        if (filledQueues == arrayOfQueueSize)
        {
            return true;
        }
        return false;
    }



    /// <summary>
    /// Removes the character from the first line that holds it and moves everyone behind it up one
    /// slot. The loop breaks after that line, so other lines are left alone.
    /// </summary>
    public void ReArrangeQueue(Transform character)
    {
        Vector3 offset = new Vector3(-0.7f, 0.4f, 0);
        Vector3 firstSlot = character.position;

        int arrayOfQueueSize = arrayOfQueues.Length;
        for (int i = 0; i < arrayOfQueueSize; i++)
        {
            if (arrayOfQueues[i].Contains(character))
            {
                arrayOfQueues[i].Remove(character);
                int size = arrayOfQueues[i].Count;

                for (int j = 0; j < size; j++)
                {
                    if (j == 0)
                    {
                        // The new front is only switched to Serving here and is not moved by this
                        // method.
                        arrayOfQueues[i][j].GetComponent<CustomerController>().myCurrentState = CustomerStates.Serving;
                    }
                    else
                    {
                        Vector3 desPos = arrayOfDestinationPlaces[i].position;
                        Animator currentCharacter = arrayOfQueues[i][j].GetComponent<Animator>();
                        currentCharacter.GetComponent<CustomerController>().walkingSound.Play();
                        currentCharacter.Play("WalkingWithClothes");
                        // Member j walks to destination + offset × j over 1.5 seconds, so j = 2
                        // lands at destination + (-1.4, 0.8, 0).
                        currentCharacter.transform.DOMove(desPos + offset * (j), 1.5f).OnComplete(() =>
                        {
                            currentCharacter.Play("IdleWithClothes"); currentCharacter.GetComponent<CustomerController>().walkingSound.Stop();

                        });
                    }
                }
                break;
            }
        }
    }



    /// <summary>
    /// End line kept in arrival order, with the front at index 0.
    /// </summary>
    List<Transform> arrayOfCustomerAtEnd = new List<Transform>();
    public void AddCustomerToLastQueue(Transform customer)
    {
        arrayOfCustomerAtEnd.Add(customer);
        RearrangeLastQueue();
    }

    public void RemoveCustomerToLastQueue()
    {
        // Drops the front customer and lays out the rest again.
        arrayOfCustomerAtEnd.RemoveAt(0);
        RearrangeLastQueue();
    }

    void RearrangeLastQueue()
    {
        int size = arrayOfCustomerAtEnd.Count;
        int count = 0;
        Vector3 offset = new Vector3(-0.7f, 0.4f, 0);

        for (int i = 0; i < size; i++)
        {
            Vector3 desPos = arrayOfCustomerAtEnd[i].GetComponent<CustomerController>().endDeskPoint.position;
            Transform customer = arrayOfCustomerAtEnd[i];
            // A zero-duration tween snaps each customer straight to its end desk point plus one
            // offset per place in line.
            customer.DOMove(desPos + (offset * count++), 0f);
        }
    }
}
