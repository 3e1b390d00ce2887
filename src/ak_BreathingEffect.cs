using UnityEngine;
using jalriNor;
using jalriNor.Unity;
using jalriNor.Excel;

/// <summary>
/// Breathing effect.
/// </summary>
public class ak_BreathingEffect : MonoBehaviour
{
  /// <summary>
  /// The duration.
  /// </summary>
  [HideInInspector]
  public float Duration = 5.0f;
  
  /// <summary>
  /// The effect obj.
  /// </summary>
  [SerializeField]
  private GameObject effectObj;
  
  /// <summary>
  /// The particle systems.
  /// </summary>
  [SerializeField]
  private ParticleSystem[] particleSystems;

  /// <summary>
  /// Awake method.
  /// </summary>
  private void Awake()
  {
    this.effectObj.SetActiveRecursively(false);

    // Particle systems are collected from the effect object only when none were set in the
    // inspector.
    if (this.particleSystems.Length == 0)
    {
      this.particleSystems = effectObj.GetComponentsInChildren<ParticleSystem>();
    }
  }

  /// <summary>
  /// Call when breathing effect starts.
  /// </summary>
  public void BreathingStart()
  {
    this.effectObj.SetActiveRecursively(true);
    
    for (int i = 0; i < this.particleSystems.Length; i++)
    {
      this.particleSystems[i].Play();
    }
  }
  
  /// <summary>
  /// Call when breathing effect ends.
  /// </summary>
  public void BreathingEnd()
  {
    for (int i = 0; i < this.particleSystems.Length; i++)
    {
      // Clearing, stopping and rewinding each system means the next start begins from an empty
      // state.
      this.particleSystems[i].Clear();
      this.particleSystems[i].Stop();
      this.particleSystems[i].time = 0.0f;
    }

    this.effectObj.SetActiveRecursively(false);
  }
}
