/*
 * Contract for objects that an ak_Arrow can hit, with an optional critical flag, and that can be
 * destroyed.
 */
using UnityEngine;

public interface IDestructible
{
    void OnHit(ak_Arrow arrow, bool criticalHit = false);
    void OnItemDestroy();
}
