/*
 * Plays the sibling TweenStretchRelative forward on press and backward on release. It swaps the
 * from and to values that were captured once in Awake.
 */
using UnityEngine;

public class ButtonTweenStretchRelative : MonoBehaviour
{
    TweenStretchRelative tween;
    Vector2 from;
    Vector2 to;
	private void Awake()
	{
        tween = gameObject.GetComponent<TweenStretchRelative>();
        from = tween.from;
        to = tween.to;
	}

	void OnPress (bool isPressed)
    {
        if (enabled)
        {
            if (isPressed)
            {
                tween.from = from;
                tween.to = to;
            }
            else
            {
                tween.from = to;
                tween.to = from;
            }
            // Restarting from the beginning makes a release mid-press run the full reverse, from
            // the pressed size back to the normal size.
            tween.ResetToBeginning();
            tween.enabled = true;
        }
	}
}
