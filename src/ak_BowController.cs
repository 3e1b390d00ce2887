using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Internal;
using jalriNor;
using jalriNor.Unity;
using jalriNor.Excel;

/// <summary>
/// Bow controller.
/// </summary>
public class ak_BowController : MonoBehaviour
{
    /// <summary>
    /// The arrow anchor.
    /// </summary>
    public Transform ArrowAnchor;
    
    /// <summary>
    /// The animations.
    /// </summary>
    protected Animation[] animations;
    
    /// <summary>
    /// THe animation controller.
    /// </summary>
    protected AnimationWrapper animationController;
    
    /// <summary>
    /// THe name of the current animation.
    /// </summary>
    protected string currentAniName;
    
    /// <summary>
    /// Awake method.
    /// </summary>
    protected virtual void Awake()
    {
      this.animations = this.GetComponentsInChildren<Animation>();
    
      this.animationController = new AnimationWrapper();
      this.animationController.Init(this.animations);
      // The draw clip plays at 60% speed on every animation that holds it.
      this.animationController.SetAniSpeed("draw", 0.6f);
      this.animationController.AddClip("release", "idle", 4, 5);
    }
    
    /// <summary>
    /// Plays the idle animation.
    /// </summary>
    public void PlayIdle()
    {
      this.PlayAnimation("idle", false);
    }
    
    /// <summary>
    /// Plays the bow release animation.
    /// </summary>
    public void PlayBowRelease()
    {
      this.PlayAnimation("release", false);
    }
    
    /// <summary>
    /// PLays the draw animation.
    /// </summary>
    public void PlayDrawAni()
    {
      this.PlayAnimation("draw", false);
    }
    
    /// <summary>
    /// Plays an animation with the specified clip name.
    /// </summary>
    /// <param name='clipName'>
    /// Clip name.
    /// </param>
    public void PlayAnimation(string clipName, bool useTimeScale)
    {
      // Stopping by name stops every playC coroutine, so only the newest request keeps playing
      // even with several Animation components.
      this.StopCoroutine("playC");
      
      for (int i = 0; i < this.animations.Length; i++)
      {
        Animation curAni = this.animations[i];
        if (curAni.GetClip(clipName) != null)
        {
          // Each Animation that owns the clip gets its own coroutine; those without it are
          // skipped.
          this.StartCoroutine("playC", new bowAnimaParam(curAni, clipName, useTimeScale));
        }
      }
    }
    
    /// <summary>
    /// Play animation's' sub-coroutine.
    /// </summary>
    /// <param name='param'>
    /// Param.
    /// </param>
    private IEnumerator playC(bowAnimaParam param)
    {
      IEnumerator playEnumerator = AnimationEx.Play(param.animation, param.clipName, param.useTimeScale);
      // The play enumerator is stepped by hand so it runs under this object's coroutine and can be
      // stopped by name.
      while (playEnumerator.MoveNext())
      {
        yield return playEnumerator.Current;
      }
    }
    
    private class bowAnimaParam
    {
      public Animation animation;
      public string clipName;
      public bool useTimeScale;
      
      public bowAnimaParam (Animation animation, string clipName, bool useTimeScale)
      {
        this.animation = animation;
        this.clipName = clipName;
        this.useTimeScale = useTimeScale;
      }
    }

}
