/*
 * Lowers the Target transform by 0.9 units, holds it there, then raises it back, with the
 * NavMeshAgent disabled for the whole crouch. Defend starts this only while the game is playing
 * and no crouch or stand is running. IsDefending reports the middle phase.
 */
using UnityEngine;
using System.Collections;
using jalriNor.Unity;

public class ak_CrouchMovement : MonoBehaviour {
	
	public Transform Target;

	public float 			CrouchSpeed = 8f;
	
	private bool isCrouching;
	private bool isStanding;

	private bool defending;
	
	public void Defend()
	{
        if (!SingletonScript<ak_InGameManager>.Instance.IsPlaying())
        {
            return;
        }
		if(isCrouching || isStanding)
            return;
		
		StartCoroutine(crouchC());
	}

	IEnumerator crouchC()
	{
		if(Target != null)
		{
			Vector3 startPos 	= Target.position;
			Vector3 targetPos 	= Target.position - new Vector3(0f,0.9f,0f);
			
			// duration is the travel time at CrouchSpeed, 0.9 / 8 ≈ 0.11 s; the hold loop below
			// runs for 2.5 s plus that time.
			float duration = Vector3.Magnitude((startPos -targetPos)) / CrouchSpeed;

			
			gameObject.GetComponent<NavMeshAgent>().enabled=false;
			
			isCrouching=true;
            yield return new WaitForSeconds(0.2f);
            // defending turns true only after a 0.2 s delay and stays true until the hold loop
            // ends.
            defending = true;
			float t = 0f;
			
			while (t < 2.5f + duration)
			{
				
			
				t += Time.deltaTime;
				
				// Lerping from the current position by CrouchSpeed * deltaTime eases toward
				// targetPos without an exact finish, so the assignment after the loop snaps it
				// there.
				Target.position = Vector3.Lerp(Target.position, targetPos, CrouchSpeed * Time.deltaTime);
				
				yield return null;
			}
			
			Target.position = targetPos;
			
			isCrouching=false;
			defending = false;
			StartCoroutine(stand());
		}
	}

	IEnumerator stand()
	{
		
		if(Target != null)
		{
			// The stand target is measured from where the crouch ended, so it lifts by the same
			// 0.9.
			Vector3 targetPos = Target.position + new Vector3(0f,0.9f,0f);
			
			isStanding=true;
			
			float returnEpsilon = 0.001f;
			
			
			
			// Eases up until within 0.001 units, then snaps.
			while(Vector3.Magnitude(Target.position - targetPos) > returnEpsilon)
			{
				
				
				Target.position = Vector3.Lerp(Target.position, targetPos, CrouchSpeed * Time.deltaTime);
				
				yield return null;
			}
			
			Target.position = targetPos;
			
			isStanding=false;
			
			gameObject.GetComponent<NavMeshAgent>().enabled=true;
			
		}
	}

	public bool IsDefending()
	{
		return defending;
	}
}
