using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A floor tile a worker can stand on: plain floor (tag GridBox) or a station's standing point.
/// </summary>
public class TurnToWall : MonoBehaviour
{
    /// <summary>
    /// Sends the worker whose route is heading for this tile (the tile itself or a station standing
    /// on it), else the worker now in control, so a route goes on while the other screen is shown.
    /// </summary>
    public void OnTileClicked()
    {
        GameObject worker = MainScript.instance.currentPlayer;
        foreach (GameObject player in GameObject.FindGameObjectsWithTag("Player"))
        {
            List<GameObject> route = player.GetComponent<PlayerAStar>().myEventInstructor.arrayOfPathsToGo;
            if (route.Count != 0 && (route[0] == gameObject || (route[0].GetComponent<TowardsItemMover>() && route[0].GetComponent<TowardsItemMover>().myStandingPoint == this)))
            {
                worker = player;
            }
        }
        worker.GetComponent<PlayerAStar>().GoTo(this);
    }
}
