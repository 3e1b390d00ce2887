/*
 * Two operations: Add is 0 and Decrease is 1.
 */
using UnityEngine;

public enum MyOperationEnum
{
    Add,
    Decrease
}
