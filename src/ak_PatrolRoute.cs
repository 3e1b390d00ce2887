using UnityEngine;

/// <summary>
/// A patrol path an enemy may follow.
/// </summary>
public class ak_PatrolRoute : MonoBehaviour
{
}
