/*
 * Fires an arrow of the configured arrowType toward the screen centre, with a ballistic aim point
 * solved from the draw force. Zooms the telescope view in when drawing starts. Its addArrow is
 * protected so that subclasses can spawn other arrow types along the same path.
 */
using UnityEngine;

public class ak_NormalShoot : ak_ShootStrategy
{
	public override void OnDraw()
	{
		base.OnDraw();
		jalriNor.Unity.SingletonScript<ak_InGameManager>.Instance.GetComponent<ak_TelescopeView>().Zoom(true);
	}

	public override void SetRecticleActive(bool active)
	{
		base.SetRecticleActive(active);
	}

	public override void LaunchArrow(float lerpRate, Vector3 position, float force)
	{
		base.LaunchArrow(lerpRate, position, force);
		addArrow(arrowType, lerpRate, position, force);
	}

	protected GameObject addArrow(ArrowType type, float lerpRate, Vector3 position, float force)
	{
		// The arrow spawns at the given hand position with this object's rotation, and the factory
		// supplies the object.
		GameObject arrowObj = jalriNor.Unity.SingletonScript<ak_ArrowFactory>.Instance.NewArrow(type, position, transform.rotation);
		Vector2 screenCentralPoint = new Vector2(Screen.width/2, Screen.height/2);
		Ray ray = Camera.main.ScreenPointToRay(screenCentralPoint);
		RaycastHit hit;
		Vector3 aimPoint;
		// If the centre ray hits a collider, the arrow faces the hit point and the arc is solved
		// toward it. If it misses, a point at maximum Range straight ahead is used instead.
		if(Physics.Raycast(ray, out hit, Mathf.Infinity))
		{
			Vector3 destPoint = hit.point;
			
			aimPoint = CalcAimPoint (transform.position, destPoint, force, ak_PhysicalArrow.Gravity, lerpRate);
			arrowObj.transform.LookAt(hit.point);
		}
		else
		{
			Vector3 destPoint = transform.position + Range * arrowObj.transform.forward;
			aimPoint = CalcAimPoint (transform.position, destPoint, force, ak_PhysicalArrow.Gravity, lerpRate);
		}
		arrowObj.GetComponent<ak_Arrow>().AddForce((aimPoint - arrowObj.transform.position).normalized * force);
		return arrowObj;
	}
}
