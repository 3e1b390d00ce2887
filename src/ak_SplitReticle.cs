/*
 * Spins the object about its Z axis at 80 degrees per second.
 */
using UnityEngine;

public class ak_SplitReticle : MonoBehaviour
{
    private float rotSpeed = 80;

    void Start()
    {
        
    }

    void Update()
    {
        transform.Rotate(0, 0, -rotSpeed * Time.deltaTime);
    }
}
