/*
 * Tweens the fillAmount of the UISprite on this GameObject linearly from from to to. Without a
 * sprite, reads give 0 and writes are ignored.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Tween Progress")]
public class TweenProgress : UITweener
{
	public float from;
    public float to;

    UISprite sprite;

    public float offset
    {
        get
        {
            if (sprite != null)
            {
                return sprite.fillAmount;
            }
            else
            {
                return 0;
            }
        }
        set
        {
            if (sprite != null)
            {
                sprite.fillAmount = value;
            }
        }
    }

    private void Awake()
    {
        sprite = GetComponent<UISprite>();
    }

	protected override void OnUpdate (float factor, bool isFinished)
    {
        // With from 0 and to 1, factor 0.3 fills 30% of the sprite.
        offset = from * (1f - factor) + to * factor;
	}
}
