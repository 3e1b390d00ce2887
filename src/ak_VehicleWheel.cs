/*
 * While Rotate is true, spins the transform about its local X axis at 110 degrees per second.
 */
using UnityEngine;

public class ak_VehicleWheel : MonoBehaviour
{
    private bool rotate;

    public bool Rotate
    {
        get { return this.rotate; }
        set { this.rotate = value; }
    }

    void Update()
    {
        if (this.Rotate == false)
        {
            return;
        }

        transform.Rotate(new Vector3(110f * Time.deltaTime, 0, 0));
    }

}
