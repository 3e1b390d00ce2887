/*
 * Moves this object's local height up and down in a sine wave while the player walks, and puts it
 * back at midpoint when idle, jumping or dodging. Each physics step reads the state from
 * MoveController. timer is the phase in radians; it advances by bobbingSpeed and wraps at 2π.
 */
using UnityEngine;

public class HeadBobber : MonoBehaviour
{
    public ak_PlayerMoveController MoveController;

    public float bobbingSpeed = 0.18f;
    public float bobbingAmount = 0.2f;
    public float midpoint = 0.9f;

    float timer;

    void FixedUpdate()
    {
        if (MoveController.Dodging)
            return;
        
        float waveslice = 0.0f;
        float horizontal = Input.GetAxis("Horizontal");
        float vertical = Input.GetAxis("Vertical");

        Vector3 cSharpConversion = transform.localPosition;

        if (!MoveController.IsMoving() || MoveController.Jumping() || MoveController.Dodging)
        {

            timer = 0.0f;
        }
        else
        {

            // The sine is taken before timer advances, so the first moving step after a reset
            // gives Sin(0) = 0 and stays at midpoint. With bobbingSpeed 0.18, the next step gives
            // Sin(0.18) ≈ 0.179.
            waveslice = Mathf.Sin(timer);
            timer = timer + bobbingSpeed;
            if (timer > Mathf.PI * 2)
            {
                timer = timer - (Mathf.PI * 2);
            }
        }
        if (waveslice != 0)
        {
            float translateChange = waveslice * bobbingAmount;
            // totalAxes is fixed at 0.5, so the offset is half of waveslice * bobbingAmount. With
            // the defaults, the peak is 0.5 * 0.2 = 0.1 above or below midpoint.
            float totalAxes = 0.5f;
            totalAxes = Mathf.Clamp(totalAxes, 0.0f, 1.0f);
            translateChange = totalAxes * translateChange;
            cSharpConversion.y = midpoint + translateChange;
        }
        else
        {
            cSharpConversion.y = midpoint;
        }


        transform.localPosition = cSharpConversion;



    }
}
