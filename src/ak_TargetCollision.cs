/*
 * When an ak_Arrow enters this trigger, the arrow is frozen and parented to the target and a hit
 * sound plays. The target's movement stops, and the target becomes a solid, non-kinematic body
 * that is destroyed one second later. After the hit, LateUpdate re-applies non-kinematic and
 * gravity every frame.
 */
using jalriNor;
using UnityEngine;

public class ak_TargetCollision : MonoBehaviour {


	[SerializeField]
	private ak_TargetMovement targetMovement;
	
	private bool isHitted = false;
	// Use this for initialization
	void Start () {
	}
	
	void OnTriggerEnter(Collider other){

        ak_Arrow arrow = other.GetComponent<ak_Arrow>();
        if (arrow != null)
        {
            arrow.OnHit(null);
            // This line and the Rigidbody call below expect the arrow to also carry
            // ak_PhysicalArrow and Rigidbody components.
            other.GetComponent<ak_PhysicalArrow>().ActiveArrow(false);
            other.transform.parent = gameObject.transform;
            SoundManager.Instance.PlayEffect("arrow_hit", other.transform.position);
            this.targetMovement.enabled = false;
            other.GetComponent<Rigidbody>().isKinematic = true;
            this.GetComponent<Rigidbody>().isKinematic = false;
            this.GetComponent<Collider>().isTrigger = false;

            Destroy(this.gameObject, 1);
            isHitted = true;
        }
	}

    void LateUpdate()
    {
        if (isHitted)
        {
            this.GetComponent<Rigidbody>().isKinematic = false;
            this.GetComponent<Rigidbody>().useGravity = true;
        }
    }


}
