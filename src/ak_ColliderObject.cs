using UnityEngine;

/// <summary>
/// Holds a reference to the parent object of a collider.
/// </summary>
public class ak_ColliderObject : MonoBehaviour
{
    /// <summary>
    /// The parent.
    /// </summary>
    public GameObject parent;

    /// <summary>
    /// An empty Start still lets the component be toggled in the Inspector.
    /// </summary>
    private void Start()
    {
    }
}
