/*
 * Two sprite drawing types: Simple is 0 and Sliced is 1.
 */
using UnityEngine;

public enum SpriteType
{
    Simple,
    Sliced
}
