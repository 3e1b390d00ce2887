/*
 * Twelve character states. None is value 0, so an unset field reads as None.
 */
using UnityEngine;

public enum CharacterStateEnum
{
    None,
    Idle,
    Walk,
    Move,
    FlashMove,
    Hit,
    Attack,
    Hide,
    Dead,
    Crouch,
    DropShield,
    PlayAnimation
}
