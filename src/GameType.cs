/*
 * Distinguishes a 3D game from a 2D one; Game3D is zero.
 */
using UnityEngine;

public enum GameType
{
    Game3D,
    Game2D
}
