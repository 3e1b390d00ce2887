/*
 * Six play states, from Paused at 0 to LastShootEffecting at 5.
 */
using UnityEngine;

public enum ak_PlayingStateEnum
{
    Paused,
    Waiting,
    Playing,
    Completed,
    Failed,
    LastShootEffecting
}
