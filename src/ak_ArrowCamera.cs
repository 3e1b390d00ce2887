using UnityEngine;
using jalriNor;
using jalriNor.Unity;
using jalriNor.Excel;

/// <summary>
/// Arrow camera.
/// </summary>
public class ak_ArrowCamera : MonoBehaviour
{
  /// <summary>
  /// The camera.
  /// </summary>
  public Camera Camera;
  
  /// <summary>
  /// Awake method.
  /// </summary>
  private void Awake()
  {
    this.Camera = this.GetComponentInChildren<Camera>();
  }

  /// <summary>
  /// start method
  /// </summary>
  private void Start()
  {
    Camera camera = SingletonScript<ak_InGameManager>.Instance.GetMainCamera();

    // disable all main camera
    SingletonScript<ak_CameraManager>.Instance.EnableMainCameras(false);

    // Freezes game time for the slow-motion view; the arrow keeps flying on unscaled time and sets
    // timeScale back to 1 on impact.
    Time.timeScale = 0.0f;
  }
  
  /// <summary>
  /// zenithTime is not used; only the tween duration is set.
  /// </summary>
  public void StartTween(float duration, float zenithTime)
  {
    TweenTransform tws = this.GetComponent<TweenTransform>();
    
    // copy tween variable
    tws.duration = duration;
    
    tws.ResetToBeginning();
    tws.PlayForward();
  }
}
