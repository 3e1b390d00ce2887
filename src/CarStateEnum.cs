/*
 * Eight car states, numbered 0 for Idle through 7 for Dead.
 */
using UnityEngine;

public enum CarStateEnum
{
    Idle,
    Walk,
    Move,
    FlashMove,
    Hit,
    Attack,
    Hide,
    Dead
}
