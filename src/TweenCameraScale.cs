/*
 * Tweens an orthographic camera's zoom, expressed as the reciprocal of orthographicSize. Larger
 * offsets mean a smaller size, so the view zooms in. Zero or negative values map to size 0, and
 * size 0 reads back as 0.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/Tween/Tween Camera Scale")]
public class TweenCameraScale : UITweener
{
	public Camera mCamera;
	public float from;
    public float to;

	public float offset
    {
        get
        {
            if (mCamera != null)
            {
                if (mCamera.orthographicSize > 0)
                {
                    // A size of 4 reads as 0.25.
                    return 1f / mCamera.orthographicSize;
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                return 0;
            }
	    } 
        set
        {
            if (mCamera != null)
            {
                if (value > 0)
                {
                    // Guarded by value > 0, so zero never reaches the division.
                    mCamera.orthographicSize = 1f / value;
                }
                else
                {
                    mCamera.orthographicSize = 0;
                }
            }
        }
    }

    private void Awake()
    {
        mCamera = GetComponent<Camera>();
    }

	protected override void OnUpdate (float factor, bool isFinished)
	{
		// The interpolation runs on the reciprocal. From 1 (size 1) to 0.5 (size 2), factor 0.5
		// gives 0.75, which is size of about 1.33 rather than the size midpoint of 1.5.
		offset = from * (1f - factor) + to * factor;
	}
}
