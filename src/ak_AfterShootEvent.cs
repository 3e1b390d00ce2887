/*
 * Event carrying the arrow type of a shot and whether the arrow was launched.
 */
using UnityEngine;

public class ak_AfterShootEvent : ak_Event
{
    public ak_AfterShootEvent(ArrowType type, bool launched)
    {
        arrowType = type;
        Launched = launched;
    }

    public ArrowType arrowType { get; set; }
    public bool Launched { get; set; }
}
