/*
 * Tweens the camera's local x and y in units of its BoxCollider size, negated. The getter divides
 * by the size and the setter multiplies by it, so the two are inverses for x and y.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/Tween/Tween Camera Position")]
public class TweenCameraPosition : UITweener
{
	public Camera mCamera;
    public BoxCollider mBoxCollider;
    public Vector3 from;
    public Vector3 to;

	public Vector3 offset
    {
        get
        {
            if (mCamera != null)
            {
                Vector3 v = mCamera.transform.localPosition;

                float x = -v.x / mBoxCollider.size.x;
                float y = -mCamera.transform.localPosition.y / mBoxCollider.size.y;
                // The getter reports the raw local z, but the setter ignores value.z and keeps the
                // current z, so the z components of from and to have no effect.
                float z = mCamera.transform.localPosition.z;

                return new Vector3(x, y, z); 
            }
            else
            {
                return Vector3.zero;
            }
	    } 
        set
        {
            if (mCamera != null)
            {
                // With a collider size of (480, 800), the offset (0.5, 0.25) places the camera at
                // (-240, -200).
                mCamera.transform.localPosition = new Vector3(-value.x * mBoxCollider.size.x, -value.y * mBoxCollider.size.y, mCamera.transform.localPosition.z);
            }
        }
    }

    private void Awake()
    {
        mCamera = GetComponent<Camera>();
        mBoxCollider = GetComponent<BoxCollider>();
    }

	protected override void OnUpdate (float factor, bool isFinished)
	{
		offset = from * (1f - factor) + to * factor;
	}
}
