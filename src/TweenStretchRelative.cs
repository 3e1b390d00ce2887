/*
 * Tweens a UIStretch's relativeSize as a per-axis multiple of the size it had in Start, so from
 * and to act as scale factors. ButtonTweenStretchRelative drives it on press.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Tween Stretch Relative")]
public class TweenStretchRelative : UITweener
{
    public Vector2 from;
    public Vector2 to;

    public UIStretch stretch;

    public Vector2 origRelativeSize;
    
    private Vector2 result;
    private Vector2 temp;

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

    private void Start()
    {
        // Replaces any Inspector-assigned stretch with the one on this GameObject, and takes its
        // current size as the baseline.
        stretch = GetComponent<UIStretch>();
        origRelativeSize = stretch.relativeSize;
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        result = from * (1f - factor) + to * factor;
        // Factors (1.2, 0.8) applied to an original size of (0.5, 0.1) give (0.6, 0.08).
        temp.x = result.x * origRelativeSize.x;
        temp.y = result.y * origRelativeSize.y;
        offset = temp;
    }
}
