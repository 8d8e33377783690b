/*
 * Seven game phases, numbered zero to six in declaration order.
 */
using UnityEngine;

public enum GameState
{
    Start,
    Playing,
    MiniGame,
    Pause,
    End,
    Win,
    Lose
}
