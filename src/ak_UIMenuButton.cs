/*
 * Swaps between a normal object and a pressed object while the button is held. The pressed object
 * is hidden on Start and on every enable, so a button that is re-enabled never appears stuck down.
 */
using UnityEngine;

public class ak_UIMenuButton : MonoBehaviour
{
    public GameObject NormalState;
    public GameObject PressedState;
    void Start()
    {
        if (PressedState != null)
        {
            PressedState.SetActiveRecursively(false);
        }
    }

    void OnEnable()
    {
        if (PressedState != null)
        {
            PressedState.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Pressed shows PressedState and hides NormalState, and a release does the reverse. Either
    /// object may be left unassigned.
    /// </summary>
    public void OnPress(bool pressed)
    {
        if (NormalState != null)
        {
            NormalState.SetActiveRecursively(!pressed);
        }
        if (PressedState != null)
        {
            PressedState.SetActiveRecursively(pressed);
        }
    }

}
