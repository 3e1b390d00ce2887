/*
 * Tweens the relativeOffset of the UIAnchor on this GameObject linearly from from to to. Without
 * an anchor, reads return zero and writes are ignored.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Tween Anchor")]
public class TweenAnchor : UITweener
{
	public Vector2 from;
    public Vector2 to;

    UIAnchor anchor;

	public Vector2 offset { 
        get
        {
            if (anchor != null)
            {
                return anchor.relativeOffset;
            }
            else
            {
                return Vector2.zero;
            }
	    } 
        set
        {
            if (anchor != null)
            {
                anchor.relativeOffset = value;
            }
        }
    }

    private void Awake()
    {
        anchor = GetComponent<UIAnchor>();
    }

	protected override void OnUpdate (float factor, bool isFinished)
	{
		// At factor 0.5, from (0, 0) and to (0.2, -0.1) give (0.1, -0.05).
		offset = from * (1f - factor) + to * factor;
	}
}
