using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Walks the worker over the floor tiles (TurnToWall, tag GridBox) along the shortest path found
/// with A*, then lets its instructor perform the action at the route's head.
/// </summary>
public class PlayerAStar : MonoBehaviour
{
    public InstructorScript myEventInstructor;
    /// <summary>
    /// Tiles this far apart (one grid step) are neighbours.
    /// </summary>
    public float gridStep = 1f;
    public float walkingSpeed = 4f;

    [HideInInspector]
    public bool isPathUpdated;

    List<Transform> pathToWalk = new List<Transform>();

    /// <summary>
    /// A new target replaces the old one; arrival is handled in Update, never inside this call.
    /// </summary>
    public void GoTo(TurnToWall target)
    {
        List<Transform> tiles = new List<Transform>();
        foreach (GameObject tile in GameObject.FindGameObjectsWithTag("GridBox"))
        {
            tiles.Add(tile.transform);
        }
        List<Transform> path = FindPath(tiles, NearestTile(tiles), target.transform);
        if (path == null)
        {
            return;
        }
        pathToWalk = path;
        isPathUpdated = true;
        GetComponent<LaundryGirlController>().SetToWalkingState();
    }

    void Update()
    {
        if (!isPathUpdated)
        {
            return;
        }
        if (pathToWalk.Count == 0)
        {
            isPathUpdated = false;
            myEventInstructor.PerformAction();
            return;
        }

        Vector3 next = pathToWalk[0].position;
        next.z = transform.position.z;
        Vector3 toNext = next - transform.position;
        float step = walkingSpeed * Time.deltaTime;
        if (toNext.magnitude <= step)
        {
            transform.position = next;
            pathToWalk.RemoveAt(0);
        }
        else
        {
            transform.position = transform.position + toNext.normalized * step;
        }
    }

    Transform NearestTile(List<Transform> tiles)
    {
        Transform nearest = null;
        foreach (Transform tile in tiles)
        {
            if (nearest == null || Distance2D(tile.position, transform.position) < Distance2D(nearest.position, transform.position))
            {
                nearest = tile;
            }
        }
        return nearest;
    }

    static float Distance2D(Vector3 a, Vector3 b)
    {
        a.z = 0;
        b.z = 0;
        return Vector3.Distance(a, b);
    }

    /// <summary>
    /// A* over the tiles, each step costing its length; returns the tiles to walk through, start
    /// excluded, or null when the target can't be reached.
    /// </summary>
    List<Transform> FindPath(List<Transform> tiles, Transform start, Transform goal)
    {
        if (start == null)
        {
            return null;
        }

        Dictionary<Transform, float> costSoFar = new Dictionary<Transform, float>();
        Dictionary<Transform, Transform> cameFrom = new Dictionary<Transform, Transform>();
        List<Transform> open = new List<Transform>();
        costSoFar[start] = 0;
        open.Add(start);

        while (open.Count != 0)
        {
            Transform current = open[0];
            foreach (Transform candidate in open)
            {
                if (costSoFar[candidate] + Distance2D(candidate.position, goal.position) < costSoFar[current] + Distance2D(current.position, goal.position))
                {
                    current = candidate;
                }
            }
            open.Remove(current);

            if (current == goal)
            {
                List<Transform> path = new List<Transform>();
                for (Transform t = goal; t != start; t = cameFrom[t])
                {
                    path.Insert(0, t);
                }
                return path;
            }

            foreach (Transform neighbour in tiles)
            {
                float stepCost = Distance2D(current.position, neighbour.position);
                if (neighbour == current || stepCost > gridStep * 1.05f)
                {
                    continue;
                }
                float newCost = costSoFar[current] + stepCost;
                if (!costSoFar.ContainsKey(neighbour) || newCost < costSoFar[neighbour])
                {
                    costSoFar[neighbour] = newCost;
                    cameFrom[neighbour] = current;
                    if (!open.Contains(neighbour))
                    {
                        open.Add(neighbour);
                    }
                }
            }
        }
        return null;
    }
}
