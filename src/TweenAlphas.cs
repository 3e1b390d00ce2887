/*
 * Cross-fades two sprite lists. Setting offset gives every alpha1 sprite that alpha and every
 * alpha2 sprite its complement, so one group fades out as the other fades in.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Tween Alphas")]
public class TweenAlphas : UITweener
{
	public List<UISprite> alpha1;
	public List<UISprite> alpha2;

	public float to;
    public float alpha;
	public float from = 1f;
    public float dur = 0.9f;
	/// <summary>
	/// Tween's current value.
	/// </summary>

	public float offset { get { return alpha; } set { alpha = value; 
            for (int i = 0; i < alpha1.Count; i++)
            {
                alpha1[i].alpha = alpha;
            }
            for (int i = 0; i < alpha2.Count; i++)
            {
                alpha2[i].alpha = 1 - alpha;
            }
	} }

    private void Awake()
    {
        // Overrides the Inspector style with PingPong and the duration with dur.
        style = Style.PingPong;
        duration = dur;
    }

	/// <summary>
	/// Tween the value.
	/// </summary>

	protected override void OnUpdate (float factor, bool isFinished) 
    {
        // With from 1 and to 0, factor 0.25 gives 0.75. The alpha1 sprites get 0.75 and the alpha2
        // sprites get 0.25.
        offset = this.from * (1f - factor) + to * factor;
	}
}
