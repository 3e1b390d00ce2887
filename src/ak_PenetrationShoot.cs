/*
 * Shoots penetration arrows through the inherited aiming, then switches arrows and starts the
 * cooldown after a real shot.
 */
using UnityEngine;

public class ak_PenetrationShoot : ak_NormalShoot
{
	public override void LaunchArrow(float lerpRate, Vector3 position, float force)
	{
		addArrow(ArrowType.Penetration, lerpRate, position, force);
	}

	public override void AfterShoot(bool shooted = false)
	{
		base.AfterShoot(shooted);
		if (shooted) {
			jalriNor.Unity.SingletonScript<ak_InGameManager>.Instance.ForceSwitchArrow();
			StartCoolDown();
		}
	}
}
