/*
 * Drives the final-shot effect. Awake and Init keep the arrow camera hidden until PlayEffect shows
 * it, starts its tween with the fly and zenith times, and spins the arrow model.
 */
using UnityEngine;

public class ak_LastShootArrow : MonoBehaviour 
{
	public ak_ArrowCamera Camera;
	public GameObject ArrowModel;

	ak_PhysicalArrow physicalArrow;

	// Use this for initialization
	private void Awake () 
	{
		physicalArrow = GetComponent<ak_PhysicalArrow>();
		if (Camera != null)
		{
			Camera.gameObject.active = false;
		}
	}
	
    public void Init(ak_ArrowCamera cam, GameObject model)
    {
        Camera = cam;
        ArrowModel = model;
        Camera.gameObject.active = false;
    }

	public void PlayEffect(float flyTime, float zenithTime)
	{
		if (ArrowModel == null)
		{
			Debug.LogError("ak_lastShootArrow - Make sure arrow model is not null");
			return;
		}
        Camera.gameObject.active = true;
		Camera.StartTween(flyTime, zenithTime);

		ak_ArrowRotation arrowRotation = ArrowModel.GetComponent<ak_ArrowRotation>();
		if (arrowRotation == null)
		{
			// A missing rotation component is added with 72 on the z axis; an existing one keeps
			// its own settings.
			arrowRotation = ArrowModel.AddComponent<ak_ArrowRotation>();
			arrowRotation.Rotation = new Vector3(0f, 0f, 72f);
		}
		arrowRotation.enabled = true;
	}
}
