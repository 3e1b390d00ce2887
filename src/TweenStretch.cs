/*
 * Tweens the relativeSize of the UIStretch on this GameObject linearly between absolute sizes.
 * Without a UIStretch, reads give zero and writes are ignored.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Tween Stretch")]
public class TweenStretch : UITweener
{
    public Vector2 from;
    public Vector2 to;

    UIStretch stretch;

    public Vector2 offset
    {
        get
        {
            if (stretch != null)
            {
                return stretch.relativeSize;
            }
            else
            {
                return Vector2.zero;
            }
        }
        set
        {
            if (stretch != null)
            {
                stretch.relativeSize = value;
            }
        }
    }

    private void Awake()
    {
        stretch = GetComponent<UIStretch>();
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        // from and to are absolute relative sizes here. TweenStretchRelative scales by the
        // starting size instead.
        offset = from * (1f - factor) + to * factor;
    }
}
