using UnityEngine;

/// <summary>
/// A floor tile a worker can stand on: plain floor (tag GridBox) or a station's standing point.
/// </summary>
public class TurnToWall : MonoBehaviour
{
    /// <summary>
    /// Sends the worker now in control to this tile.
    /// </summary>
    public void OnTileClicked()
    {
        MainScript.instance.currentPlayer.GetComponent<PlayerAStar>().GoTo(this);
    }
}
