using jalriNor;
using jalriNor.Unity;
using UnityEngine;

/// <summary>
/// CameraManager
/// </summary>
public class ak_CameraManager : SingletonScript<ak_CameraManager>
{
	public Camera MainCamera;
	public Camera BowCamera;
	public Camera EffectCamera;
	
	
	/// <summary>
	/// Enables the main cameras.
	/// </summary>
	/// <param name='active'>
	/// Is camera active.
	/// </param>
	public void EnableMainCameras(bool active)
	{
		// All three cameras must be assigned, and the main camera must carry the controller and
		// head bobber components, or this throws.
		MainCamera.GetComponent<Camera>().enabled = active;
		MainCamera.GetComponent<ak_CameraController>().enabled = active;
		MainCamera.GetComponent<HeadBobber>().enabled = active;
		
		BowCamera.GetComponent<Camera>().enabled = active;

		EffectCamera.GetComponent<Camera>().enabled = active;
	}
}
