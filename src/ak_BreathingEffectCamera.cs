using UnityEngine;
using jalriNor;
using jalriNor.Unity;
using jalriNor.Excel;

/// <summary>
/// Breathing effect camera.
/// </summary>
public class ak_BreathingEffectCamera : MonoBehaviour
{
  /// <summary>
  /// The camera.
  /// </summary>
  private Camera _camera;

  /// <summary>
  /// Awake method.
  /// </summary>
  private void Awake()
  {
    this._camera = this.GetComponent<Camera>();
  }
  
  /// <summary>
  /// LateUpdate method.
  /// </summary>
  private void LateUpdate()
  {
    // Matches the main camera's field of view each frame so the overlay lines up when zooming. The
    // last-shot and close-up cameras switch the main camera off, as ak_EffectCamera allows for.
    if (Camera.main == null)
      return;
    this._camera.fov = Camera.main.fov;
  }
}
