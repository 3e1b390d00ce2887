using UnityEngine;

/// <summary>
/// This script is placed in the Graphics child of units. 
/// When this mesh becomes visible or invisible, the script sends
/// BecameVisible or BecameInvisible to the parent.
/// </summary>
public class ak_RenderedObject : MonoBehaviour
{
    /// <summary>
    /// The parent.
    /// </summary>
    public Transform Parent;

    private void OnBecameVisible()
    {
        if (Parent == null)
        {
            Debug.Log("RenderedObject's parent is null");
            return;
        }
        // BecameVisible requires a receiver, so Unity logs an error if the parent has no handler.
        // BecameInvisible does not require one.
        Parent.SendMessage("BecameVisible");
    }

    private void OnBecameInvisible()
    {
        if (Parent == null)
        {
            Debug.Log("RenderedObject's parent is null");
            return;
        }
        Parent.SendMessage("BecameInvisible", SendMessageOptions.DontRequireReceiver);
    }
}
