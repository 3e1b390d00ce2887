// Stand-in for NGUI 3 (UI library): tweens (UITweener and its Alpha/Scale/Position/Transform kinds), SpringPanel, RealTime. They really interpolate over real time.
using System;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    /// <summary>
    /// NGUI's Style also has Loop, which this stub lacks.
    /// </summary>
    public enum Style { Once, PingPong }

    public Style style = Style.Once;
    public float delay;
    public float duration = 1f;
    [NonSerialized] bool mStarted, mForward = true;
    [NonSerialized] float mStartTime, mFactor;

    // Advances the factor while enabled; a Once tween samples its end and disables itself.
    protected void Update()
    {
        float dt = RealTime.deltaTime, now = RealTime.time;
        if (!mStarted) { mStarted = true; mStartTime = now + delay; }
        if (now < mStartTime) return;
        mFactor += (mForward ? 1f : -1f) * (duration > 0f ? dt / duration : 1000f);
        if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
        {
            float f = Math.Abs(mFactor);
            f -= (float)Math.Floor(f);
            mFactor = mFactor > 1f ? 1f - f : f;
            mForward = !mForward;
        }
        if (style == Style.Once && (mFactor > 1f || mFactor < 0f))
        {
            Sample(mFactor, true);
            enabled = false;
        }
        else Sample(mFactor, false);
    }

    public void Sample(float factor, bool isFinished) { mFactor = Mathf.Clamp01(factor); OnUpdate(mFactor, isFinished); }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }
    public void Play(bool forward) { mForward = forward; enabled = true; }

    public void ResetToBeginning()
    {
        mStarted = false;
        Sample(mForward ? 0f : 1f, false);
    }

    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.mStarted = false;
        comp.mForward = true;
        comp.mFactor = 0f;
        comp.duration = duration;
        comp.style = Style.Once;
        comp.enabled = true;
        return comp;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;

    // Fades the widget on this object.
    protected override void OnUpdate(float factor, bool isFinished)
    {
        // NGUI's TweenAlpha can also fade a UIPanel. Here only a UIWidget fades, and nothing
        // happens without one.
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.alpha = from + (to - from) * factor;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;

    protected override void OnUpdate(float factor, bool isFinished) { transform.localScale = from * (1f - factor) + to * factor; }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = Begin<TweenScale>(go, duration);
        comp.from = go.transform.localScale;
        comp.to = scale;
        return comp;
    }
}

// No caller or view gives these two a from or a to, so they have nothing to move.
public class TweenPosition : UITweener
{
    /// <summary>
    /// NGUI's TweenPosition moves localPosition from its from to its to. This stub has neither
    /// field and moves nothing.
    /// </summary>
    protected override void OnUpdate(float factor, bool isFinished) { }
}

public class TweenTransform : UITweener
{
    /// <summary>
    /// NGUI's TweenTransform blends between its from and to transforms. This stub does nothing.
    /// </summary>
    protected override void OnUpdate(float factor, bool isFinished) { }
}

public class SpringPanel : MonoBehaviour
{
    public Vector3 target;
    public float strength = 10f;

    // Eases the panel's local position toward target, then stops.
    void Update()
    {
        float t = 1f - (float)Math.Exp(-strength * RealTime.deltaTime);
        Vector3 p = Vector3.Lerp(transform.localPosition, target, t);
        if ((p - target).sqrMagnitude < 0.0001f) { p = target; enabled = false; }
        transform.localPosition = p;
    }

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }
}

public class RealTime : MonoBehaviour
{
    public static float time { get { return Time.realtimeSinceStartup; } }
    public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
