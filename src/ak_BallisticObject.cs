/*
 * Moves an object along a gravity arc by hand each frame, pointing it along its velocity and
 * raycasting the step it covers so subclasses can react in onRaycastHit. AddForce sets the launch
 * velocity and starts flight; Update calls flying only while active, and a hit or reset turns
 * flight and the trail off.
 */
using UnityEngine;

public class ak_BallisticObject : MonoBehaviour {
	public static float Gravity = -9.8f; //-9.81,选择 -9.8是为了抛物线水平moveDistance = velocity* t 将会整除
	
	protected bool isActive;
	
	protected Vector3 velocity = Vector3.zero;
	protected float verticalStartSpeed;
	protected float elapsedTime;
	
	protected Vector3 currentPos;
	protected Vector3 nextPos;
	protected bool isHit;
	protected float distance;
	protected RaycastHit hit;
	
	protected float force = 100;
	protected float angle = 70;
	public TrailRenderer trail;
	
	protected virtual void Awake()
	{

	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow;
		Ray ray = new Ray( transform.position,30*velocity );
		Gizmos.DrawRay(ray);	
		
		Gizmos.color = Color.green;
		Ray rayout = new Ray(transform.position, 30*transform.forward);
		Gizmos.DrawRay(rayout);
	}
	
	void Update() 
	{
		if (isActive) {
			flying();
		}
	}
	
	protected virtual void reset()
	{
		velocity = Vector3.zero;
		verticalStartSpeed = velocity.y;
		ActiveArrow(false);
		isHit = false;
		elapsedTime = 0;
	}
	
	public virtual void AddForce(Vector3 force)
	{
		velocity = force;
		verticalStartSpeed = velocity.y;
		ActiveArrow(true);
		isHit = false;
		elapsedTime = 0;
		currentPos = nextPos = transform.position;
	} 
	
	protected virtual void flying()
	{	
		float deltaTime = Time.deltaTime;
		elapsedTime += deltaTime;
		// Vertical speed comes from total elapsed time rather than per-frame sums: launched at 10
		// upward, after 1 s it is 10 - 9.8 = 0.2.
		velocity.y = verticalStartSpeed + Gravity * elapsedTime;	
		transform.LookAt(transform.position + velocity);		
		nextPos += velocity * deltaTime;

		distance = (nextPos - currentPos).magnitude;

		if (distance > 0) {

			// Every layer except Arrow is tested.
			LayerMask mask = ~((1 << LayerMask.NameToLayer("Arrow")));
			
			if(Physics.Raycast(currentPos, velocity, out hit, distance, mask))
			{
				isHit = true;
				// Stops at the hit point; ActiveArrow(false) below then ends flight this frame.
				nextPos = hit.point;
				onRaycastHit(hit.collider);
			}
		}
		currentPos = transform.position;
		transform.position = nextPos;
		
		if (isHit)
		{		
			ActiveArrow(false);
		}
	}
	
	protected virtual void onRaycastHit(Collider other)
	{
		
	}

	public void ActiveArrow(bool isActive)
	{
		this.isActive = isActive;	
		if (trail != null) 
		{
			trail.gameObject.SetActiveRecursively(isActive);
		}
	}
}
