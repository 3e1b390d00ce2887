/*
 * Four mission rules for a character, with None as the zero default.
 */
using UnityEngine;

public enum CharacterMissionEnum
{
    None,
    MustKill,
    CantKill,
    KillSilently
}
