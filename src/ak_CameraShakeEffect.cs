/*
 * Jitters a camera's viewport for one second: enabling the component calls Trigger, which resets
 * the timer and sets a static flag shared by every instance, and Update then moves cam.rect at
 * about 20 steps per second, finally restoring the full viewport and disabling itself.
 */
using UnityEngine;

public class ak_CameraShakeEffect : MonoBehaviour
{
  private float shakeTime;
  private float fps = 20f;
  private float frameTime;
  
  public Camera cam;
  
  private float shakeDelta = 0.008f;
  public static bool isshakeCamera =false;
  
  void Start()
  {
  }

  void Update()
  {
    if (isshakeCamera && shakeTime > 0)
    {
      shakeTime -= Time.deltaTime;
      if (shakeTime <= 0)
      {
        cam.rect = new Rect(0, 0, 1, 1);
        isshakeCamera = false;
        shakeTime = 1f;
        fps = 20f;
        frameTime = 0.03f;
        shakeDelta = 0.008f;
        
        enabled = false;
      }
      else
      {
        frameTime += Time.deltaTime;
        
        if (frameTime > 1.0 / fps)
        {
          frameTime = 0;
          // Each offset falls between -0.008 and 0.008 of the viewport on each axis.
          cam.rect = new Rect(shakeDelta * (-1.0f + 2.0f * Random.value), shakeDelta * (-1.0f + 2.0f * Random.value), 1, 1);
        }
      }
    }
  }
  
  public void Trigger()
  {
    shakeTime = 1f;
    fps = 20f;
    frameTime = 0.03f;
    shakeDelta = 0.008f;
    
    isshakeCamera = true;
  }
  
  void OnEnable()
  {
    Trigger();
  }
}
