/*
 * Fires an explosive arrow toward whatever lies at the screen centre, then forces an arrow switch
 * and starts the cooldown once the shot is confirmed. Always spawns ExplosiveShot, whatever
 * arrowType is set to.
 */
using UnityEngine;

public class ak_ExplosiveShoot : ak_ShootStrategy
{
	public override void OnDraw()
	{
		base.OnDraw();
		jalriNor.Unity.SingletonScript<ak_InGameManager>.Instance.GetComponent<ak_TelescopeView>().Zoom(true);
	}

	public override void LaunchArrow(float lerpRate, Vector3 position, float force)
	{
		base.LaunchArrow(lerpRate, position, force);
		addArrow(ArrowType.ExplosiveShot, lerpRate, position, force);
	}

	private GameObject addArrow(ArrowType type, float lerpRate, Vector3 position, float force)
	{
		GameObject arrowObj = jalriNor.Unity.SingletonScript<ak_ArrowFactory>.Instance.NewArrow(type, position, transform.rotation);
		// The aim ray starts from the exact screen centre, the same point the base class tests
		// each frame.
		Vector2 screenCentralPoint = new Vector2(Screen.width/2, Screen.height/2);
		Ray ray = Camera.main.ScreenPointToRay(screenCentralPoint);
		RaycastHit hit;
		Vector3 aimPoint;
		if(Physics.Raycast(ray, out hit, Mathf.Infinity))
		{
			Vector3 destPoint = hit.point;
			aimPoint = CalcAimPoint (transform.position, destPoint, force, ak_PhysicalArrow.Gravity, lerpRate);
			arrowObj.transform.LookAt(hit.point);
		}
		else
		{
			// On a miss, the goal is Range units ahead along the new arrow's forward, which comes
			// from this shooter's rotation.
			Vector3 destPoint = transform.position + Range * arrowObj.transform.forward;
			aimPoint = CalcAimPoint (transform.position, destPoint, force, ak_PhysicalArrow.Gravity, lerpRate);
		}
		// Normalising the direction makes the applied force's magnitude equal to force, so only
		// the direction depends on the aim point.
		arrowObj.GetComponent<ak_Arrow>().AddForce((aimPoint - arrowObj.transform.position).normalized * force);
		return arrowObj;
	}

	public override void AfterShoot(bool shooted = false)
	{
		base.AfterShoot(shooted);
		// Only a real shot uses up the special arrow; a cancelled draw just resets the aim state.
		if (shooted) {
			jalriNor.Unity.SingletonScript<ak_InGameManager>.Instance.ForceSwitchArrow();
			StartCoolDown();
		}
	}
}
