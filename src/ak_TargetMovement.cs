/*
 * Moves a target on LateUpdate around the local position captured in Start. Whether the component
 * stays enabled is decided by a single random roll in Start.
 */
using System;
using UnityEngine;

public class ak_TargetMovement : MonoBehaviour {

	protected Vector3 startPosition;
	
	[SerializeField]
	protected float amplitude = 1f;
	
	[SerializeField]
	protected float timePeriod = 1f;
	
	
	[SerializeField]
	protected float chanceOfMovement = 0.5f;
	// Use this for initialization
	void Start () {
		// With chanceOfMovement 0.5, a roll of 0.7 disables the component so it never moves. A
		// chance of 0 always disables it.
		if(UnityEngine.Random.Range(0f,1f) >= this.chanceOfMovement){
			this.enabled = false;
		}
		startPosition = transform.localPosition;
	}
	
	// Update is called once per frame
	void LateUpdate () {		
		movement();
	}
    /// <summary>
    /// Swings along local X between -amplitude and +amplitude, with one full cycle every
    /// 2π·timePeriod seconds.
    /// </summary>
    protected virtual void movement()
    {		
		float factor = Mathf.Sin(Time.timeSinceLevelLoad / this.timePeriod);		
		Vector3 localMove = new Vector3(this.amplitude, 0, 0) * factor;		
		transform.localPosition = startPosition + localMove;		
	}
}
