/*
 * Finds where to aim so that a projectile fired at a fixed speed under gravity lands on a target.
 * The 3D problem is reduced to a vertical plane, solved there for the launch angle, and rotated
 * back to world space.
 */
using UnityEngine;

public class TrajectoryHelper  {
	public static Vector3 CalcAimPoint(Vector3 bowPosition, Vector3 targetPoint, float velocity, float G, float range, float lerpRate)
	{
		//首先屏蔽掉高度差异
		Vector3 forward = new Vector3(targetPoint.x, bowPosition.y, targetPoint.z) - bowPosition;
		// Rotates the flattened bow-to-target direction onto +z, so the target's horizontal
		// distance becomes z and its height difference becomes y.
		Quaternion rot2d = Quaternion.FromToRotation(forward, Vector3.forward);
		Vector3 targetRelativePos = rot2d * (targetPoint - bowPosition);

		// Limits the distance to range*lerpRate. With range 50 and lerpRate 0.8, a target 60 away
		// is pulled in to 40 along the same direction.
		if (targetRelativePos.magnitude > range*lerpRate)
		{
			targetRelativePos = range*lerpRate* targetRelativePos.normalized;
		}
		//瞄准在一个平面上计算瞄准高度
		float v = velocity;
		float x2 = targetRelativePos.z;
		float y2 = targetRelativePos.y;
		Vector2 res = CalcLaunchTheta(x2, y2, v, G);
		// The aim height at distance x2 is the height reached by a straight line at the launch
		// angle.
		float y3 = Mathf.Tan(res.x) * x2;
		
		//恢复2d坐标系坐标距离
		rot2d = Quaternion.Inverse(rot2d);
		//将xy平面系的目标的瞄准点转转向原坐标系，并加上玩家的位置得到世界坐标系中的瞄准点
		return rot2d * new Vector3(0, y3, x2) + bowPosition;
	}

	/// <summary>
	/// Returns (launch angle in radians, flight time). With G equal to zero it aims straight at the
	/// point. With a negative discriminant it returns (0,0). Otherwise it keeps the smaller of the
	/// two candidate angles.
	/// </summary>
	public static Vector2 CalcLaunchTheta(float X, float Y, float V, float G)
	{
		if (G == 0)
		{
			float theta = Mathf.Atan(Y / X);
			float time = Mathf.Sqrt(X * X + Y * Y) / V;
			return new Vector2(theta, time);
		}
		else
		{
			float discriminant = Mathf.Pow(V, 4) - G * (G * X * X - 2 * Y * V * V);
			if (discriminant < 0)
			{
				return Vector2.zero;
			}
			float res1 = Mathf.Atan((-V * V + Mathf.Sqrt(discriminant)) / (G * X));
			float res2 = Mathf.Atan((-V * V - Mathf.Sqrt(discriminant)) / (G * X));
			if (res1 > res2)
			{
				res1 = res2;
			}
			float time = X / (V * Mathf.Cos(res1));
			return new Vector2(res1,time);
		}
	}
}
