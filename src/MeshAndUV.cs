using UnityEngine;

/// <summary>
/// A mesh bar filled from 0 to 1.
/// </summary>
public class MeshAndUV : MonoBehaviour
{
    public float fillAmount = 1f;
}
