/*
 * Gives one object that forwards animation commands to a set of legacy Animation components, such
 * as every Animation found under one character. Each command loops over the stored array and acts
 * only on components that own a clip with the given name; the rest are skipped without error. When
 * no array has been given, every call returns at once. Clip copies and mixing transforms made here
 * need to exist before the Play, CrossFade or layer calls that use their new names.
 */
using UnityEngine;

/// <summary>
/// Holds no state of its own beyond the component array, so the same clip name can be driven on
/// several models at once.
/// </summary>
public class AnimationWrapper
{
    // 组件内可能包含多个动画
    protected Animation[] _animations;
    
    // 带参构造函数
    public AnimationWrapper(){}
    public AnimationWrapper(Animation[] animations)
    {
        _animations = animations;
    }
    
    // 初始化
    public void Init(Animation[] animations)
    {
        _animations = animations;
    }
    // 设置 动画层级
    public virtual void SetAniLayer(string aniName , int layer)
    {
        if(_animations == null) return;
        foreach (var aniCom in _animations)
        {
            if(aniCom.GetClip(aniName) != null)
                aniCom[aniName].layer = layer;
        }
    }

    // 设置动画播放速度
    public virtual void SetAniSpeed(string aniName , float speed)
    {
        if(_animations == null) return;
        foreach (var aniCom in _animations)
        {
            if(aniCom.GetClip(aniName) != null)
                aniCom[aniName].speed = speed;
        }
    }

    // 设置循环方式
    public virtual void SetAniWrapMode(string aniName , WrapMode wrapMode)
    {
        if(_animations == null) return;
        foreach (var aniCom in _animations)
        {
            if(aniCom.GetClip(aniName) != null)
                aniCom[aniName].wrapMode = wrapMode;
        }
    }

    // 播放动画
    public virtual void Play(string aniName , WrapMode wrapMode = WrapMode.Default)
    {
        if(_animations == null) return;
        foreach (var aniCom in _animations)
        {
            if (aniCom.GetClip(aniName) != null)
            {
                aniCom[aniName].wrapMode = wrapMode;
                aniCom.Play(aniName);
            }
        }
    }

    // 受Time.timeScale影响的播放动画
    public virtual void Play(string aniName , bool useTimeScale , WrapMode wrapMode = WrapMode.Default)
    {
        if (_animations == null) return;
        foreach (var aniCom in _animations)
        {
            if (aniCom.GetClip(aniName) != null)
            {
                aniCom[aniName].wrapMode = wrapMode;
                aniCom.Play(aniName, useTimeScale);
            }
        }
    }

    // 动画交叉混合
    public virtual void CrossFade(string aniName , float fadeLength = 0.1f, PlayMode playMode = PlayMode.StopAll)
    {
        if(_animations == null) return;
        foreach (var aniCom in _animations)
        {
            if(aniCom.GetClip(aniName) != null)
                aniCom.CrossFade(aniName, fadeLength, playMode);
        }
    }
    // 动画按顺序穿插
    public virtual void CrossFadeQueued(string aniName , float fadeLength = 0.1f, QueueMode queueMode = QueueMode.CompleteOthers)
    {
        if(_animations == null) return;
        foreach (var aniCom in _animations)
        {
            if(aniCom.GetClip(aniName) != null)
                aniCom.CrossFadeQueued(aniName,fadeLength,queueMode);
        }
    }
    
    // 添加动画到可播放动画列表
    public virtual void AddClip(string clipName ,string newClipName)
    {
        if(_animations == null) return;
        foreach (var animation in _animations)
        {
            AnimationClip clip = animation.GetClip(clipName);
            if(clip != null)
                animation.AddClip(clip, newClipName);
        }
    }
    // 添加动画到可播放动画列表
    public virtual void AddClip(string clipName ,string newClipName,int firstFrame,int lastFrame)
    {
        if(_animations == null) return;
        foreach (var animation in _animations)
        {
            AnimationClip clip = animation.GetClip(clipName);
            if (clip != null)
                animation.AddClip(clip, newClipName, firstFrame, lastFrame);
        }
    }
    
    // 添加混合动画
    public virtual void AddMixTransform(string aniName , Transform mix)
    {
        if(_animations == null || mix == null) return;
        foreach (var animation in _animations)
        {
            if(animation.GetClip(aniName) != null)
                animation[aniName].AddMixingTransform(mix);
        }
    }
    // 添加混合动画
    public virtual void AddMixTransformWithPath(string aniName , string path)
    {
        if(_animations == null) return;
        foreach (var animation in _animations)
        {
            Transform mix = animation.gameObject.transform.Find(path);
            if(animation.GetClip(aniName) != null && mix != null)
                animation[aniName].AddMixingTransform(mix);
        }
    }
    
    // 停止指定动画
    public virtual void StopAni(string aniName)
    {
        if(_animations == null) return;
        foreach (var animation in _animations)
        {
            if(animation.GetClip(aniName) != null)
                animation.Stop(aniName);
        }
    }
    // 停止所有动画
    public virtual void StopAllAni()
    {
        if(_animations == null) return;
        foreach (var animation in _animations)
        {
            animation.Stop();
        }
    }
}

public class AnimationParam
{
    
}
