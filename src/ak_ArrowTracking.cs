/*
 * Arrow that steers toward the transform given to SetTrackingTarget once within 15 units, keeping
 * its speed while bending its direction.
 */
using UnityEngine;

public class ak_ArrowTracking : ak_Arrow 
{
	private float validTrackingRadius = 15f;
	private float sqrValidTrackingRadius;
	
	private Transform trackingTarget;

	public override void Init()
	{
		base.Init();
		sqrValidTrackingRadius = validTrackingRadius * validTrackingRadius;
	}
	public void SetTrackingTarget(Transform target)
	{
		trackingTarget = target;
	}
	
	public override void UpdateArrow()
	{
		base.UpdateArrow();
		
		if (trackingTarget == null) return;
		
		float sqrDistance = Vector3.SqrMagnitude(transform.position - trackingTarget.position);
		// Init must run first; before it the squared radius is 0.
		if (sqrDistance <= sqrValidTrackingRadius)
		{
			float t = sqrDistance/sqrValidTrackingRadius;
			// The blend grows with speed. At speed 10 the velocity moves 8% toward the target
			// offset, and at speed 20 it moves 16%. The line below then restores the original
			// speed.
			Vector3 newVelocity = Vector3.Lerp(rigidbody.velocity, (trackingTarget.position - transform.position),  
											   0.08f * rigidbody.velocity.magnitude/10f);
			
			rigidbody.velocity = rigidbody.velocity.magnitude * newVelocity.normalized;
			
			Quaternion q = Quaternion.LookRotation(trackingTarget.transform.position - transform.position);
			transform.rotation = q;
		}
	}
}
