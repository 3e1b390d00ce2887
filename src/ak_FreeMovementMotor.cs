using UnityEngine;

// 用来精确控制角色移动，用Sidestep闪避时会用到
[RequireComponent(typeof(Rigidbody))]
public class ak_FreeMovementMotor : ak_MovementMotor
{
	// 移动速度
	public float WalkingSpeed = 5;
	
	// 在方向改变的时候是先急转弯然后再走还是平滑过渡
	public float WalkingSnappyness = 50;
	
	// 角色转身的速度
	public float TurningSmoothing = .3f;

	/// <summary>
	/// Pushes the rigidbody toward MovementTarget using acceleration, so mass does not matter.
	/// </summary>
	void FixedUpdate()
	{
		if(MovementDirection == Vector3.zero)
			return;


        // Within 0.1 units (squared 0.01) the target counts as reached and motion stops on the
        // next step.
        if ((transform.position - MovementTarget).sqrMagnitude <= 0.01f)
		{
            // Mark Touch
            isTouched = true;
            MovementDirection = Vector3.zero;
		}


		// Find out where we want to be
		Vector3 desiredVelocity = MovementDirection * WalkingSpeed;

		// Find out how to get there by applying a force needed to alter the current velocity to the desired velocity while being unaffected by mass. MASS IS KEY.
		Vector3 velocityChange = (desiredVelocity - rigidbody.velocity);

		// Unless we don't, in which case don't
		if(rigidbody.useGravity)
			velocityChange.y = 0;

		// Move
		rigidbody.AddForce(velocityChange * WalkingSnappyness, ForceMode.Acceleration);

		// Find out which way is which, then figure out how wide that angle is, and turn us so we're facing the way we're moving
		Vector3 facingDir = FacingDirection;
		
		// Without an explicit facing, the body turns toward where it moves.
		if(facingDir == Vector3.zero)
			facingDir = MovementDirection;
		
		// If we're not moving no need to turn, also make sure we're not bouncing
		if(facingDir == Vector3.zero){
			rigidbody.angularVelocity = Vector3.zero;
			
		}else{			
			float angle = AngleAroundAxis(transform.forward, facingDir, Vector3.up);
			// Turn rate grows with the remaining signed angle in degrees, scaled by
			// TurningSmoothing.
			rigidbody.angularVelocity = Vector3.up * angle * TurningSmoothing;
		}

        
	}

	/// <summary>
	/// Signed angle of dirB from dirA seen around axis, in the range -180 to 180.
	/// </summary>
	public static float AngleAroundAxis(Vector3 dirA, Vector3 dirB, Vector3 axis)
	{
		// Project A and B onto the axis
		dirA = dirA - Vector3.Project(dirA, axis);
		dirB = dirB - Vector3.Project(dirB, axis);

		// Find (positive) angle between A and B
		float angle = Vector3.Angle(dirA, dirB);
		
		// Return angle multiplied by sign of dot product between A and B
		return angle * (Vector3.Dot(axis, Vector3.Cross(dirA, dirB)) < 0 ? -1:1);
	}

    public override void SetTarget(Vector3 target)
    {
        base.SetTarget(target);
        Vector3 diff = target - transform.position;
        Vector3 dir = diff.normalized;
        // A target equal to the current position normalizes to zero, so FixedUpdate does nothing.
        MovementDirection = dir;
        MovementTarget = target;        
        isTouched  = false;
    }
}
