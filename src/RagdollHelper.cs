/*
 * Switches a character between animation and physics. Setting ragdolled to true makes the child
 * Rigidbodies non-kinematic and disables the Animation component; setting it to false reverses
 * both. Start begins in the animated state with kinematic bodies. Update toggles the ragdoll on Q
 * and pushes the head along -Z on W.
 */
using UnityEngine;
using System.Collections;

public class RagdollHelper : MonoBehaviour {

	private enum RagdollState
	{
		animated,
		ragdolled
	}
	private RagdollState state;
	
	private Animation _animation;


    
    private bool ragdollOn = false;
	// Use this for initialization
	void Start () {
		state = RagdollState.animated;
		setKinematic(true);
		_animation = this.GetComponent<Animation>();
	}
	public Transform head;
	
	// Update is called once per frame
	void Update (){
		
		if(Input.GetKeyUp(KeyCode.Q))
		{
            ragdollOn = !ragdollOn;
			this.ragdolled = ragdollOn;
			Debug.Log(ragdollOn);
		}
		else if(Input.GetKeyUp(KeyCode.W))
		{
			head.GetComponent<Rigidbody>().AddForce(new Vector3(0,0,-8000));
		}
	}
	public bool ragdolled{
		
		get{
			return state != RagdollState.animated;
		}
		set{
			
			// Setting the state the object is already in does nothing, because each branch checks
			// state first.
			if(value)
			{
				if(state == RagdollState.animated)
				{					
					setKinematic(false);					
					_animation.enabled = false;					
					state = RagdollState.ragdolled;					
				}				
			}
			else
			{
				if(state == RagdollState.ragdolled)
				{
					setKinematic(true);	
					this._animation.enabled = true;
					state = RagdollState.animated;
				}
			}
		}
	}
	
	/// <summary>
	/// The force is applied a frame later, because the coroutine yields once before calling
	/// AddForce.
	/// </summary>
	public void AddForce(Rigidbody rb, Vector3 force){
		StartCoroutine(addForce(rb, force));
	}
	
	IEnumerator addForce(Rigidbody rb, Vector3 force){
		yield return null;
		rb.AddForce(force);	
	}
	
	private void setKinematic(bool newValue){
		// GetComponentsInChildren also returns a Rigidbody on this object itself, not only those
		// on descendants.
		Component[] bodies = GetComponentsInChildren(typeof(Rigidbody));
		foreach(Component c in bodies){
			(c as Rigidbody).isKinematic = newValue;
		}
	}
}
