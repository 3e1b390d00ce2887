using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using jalriNor;
using jalriNor.Unity;
using jalriNor.Excel;

/// <summary>
/// Bow camera.
/// </summary>
public class ak_BowCamera : MonoBehaviour
{
  /// <summary>
  /// The camera.
  /// </summary>
  private Camera _camera;
  
  /// <summary>
  /// The bow controller.
  /// </summary>
  public ak_BowController BowController;
  
  /// <summary>
  /// The player hand.
  /// </summary>
  public ak_PlayerHand PlayerHand;
  
  /// <summary>
  /// The parent of the arrows on a hand.
  /// </summary>
  public Transform ArrowContainer;
  
  /// <summary>
  /// The arrows.
  /// </summary>
  public List<Transform> Arrows;

  /// <summary>
  /// The path that contains prefabs of arrows on a hand.
  /// </summary>
  private string arrowPrefabPath = "Prefabs/ArrowsOnHand/";

  /// <summary>
  /// Awake method.
  /// </summary>
  private void Awake()
  {
    this._camera = this.GetComponent<Camera>();
  }

  private void Start()
  {
    // Low system levels load lighter prefabs from the low folder and only one hand arrow.
    if (!SysInfoManager.IsSysLevelHighOrMid)
    {
      this.arrowPrefabPath = "Prefabs/ArrowsOnHand/low/";
    }

    StartCoroutine(prepareC());
  }
  
  /// <summary>
  /// Prepare method for arrows on hand model.
  /// </summary>
  /// <returns>
  /// The enumerator.
  /// </returns>
  private IEnumerator prepareC()
  {
    this.Arrows.Clear();
    
    // Each prefab is loaded one frame apart to spread the loading over several frames.
    yield return null;

    GameObject arrow;
    GameObject arrow1;
    GameObject arrow2;
    GameObject arrow3;
    
    // Arrows are added in order, so index 0 is always arrow0; the other indexes exist only on high
    // or mid levels.
    arrow = Instantiate(Resources.Load(this.arrowPrefabPath + "arrow0"))
        as GameObject;
    arrow.SetActiveRecursively(false);
    arrow.transform.parent = this.ArrowContainer;
    this.Arrows.Add(arrow.transform);
    
    yield return null;
    
    if (SysInfoManager.IsSysLevelHighOrMid)
    {
    arrow1 = Instantiate(Resources.Load(this.arrowPrefabPath + "arrow1"))
        as GameObject;
    arrow1.SetActiveRecursively(false);
    arrow1.transform.parent = this.ArrowContainer;
    this.Arrows.Add(arrow1.transform);
    
    yield return null;
    
    arrow2 = Instantiate(Resources.Load(this.arrowPrefabPath + "arrow2"))
        as GameObject;
    arrow2.SetActiveRecursively(false);
    arrow2.transform.parent = this.ArrowContainer;
    this.Arrows.Add(arrow2.transform);
    
    yield return null;
    
    arrow3 = Instantiate(Resources.Load(this.arrowPrefabPath + "arrow3"))
        as GameObject;
    arrow3.SetActiveRecursively(false);
    arrow3.transform.parent = this.ArrowContainer;
    this.Arrows.Add(arrow3.transform);
    
    yield return null;
    }
  }

  /// <summary>
  /// LateUpdate method.
  /// </summary>
  private void LateUpdate()
  {
    if (this._camera != null && this._camera.enabled)
    {
      // Copies the main camera's local pose after it has moved this frame, so both need the same
      // parent space.
      this.transform.localPosition = Camera.main.transform.localPosition;
      this.transform.localRotation = Camera.main.transform.localRotation;
    }
  }
}
