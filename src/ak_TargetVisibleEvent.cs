/*
 * Event naming an enemy target and whether it is visible.
 */
using UnityEngine;

public class ak_TargetVisibleEvent : ak_Event
{
    public ak_TargetVisibleEvent(ak_Enemy target, bool visible)
    {
        Target = target;
        Visible = visible;
    }

    public ak_Enemy Target { get; set; }
    public bool Visible { get; set; }
}
