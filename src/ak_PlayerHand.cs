/*
 * Plays hand animations, switching to coroutine-driven AnimationEx playback whenever the time
 * scale is not 1.
 */
using System.Collections;
using UnityEngine;

public class ak_PlayerHand : MonoBehaviour
{
    public Transform ArrowAnchor;

    private Animation _animation;

    private void Awake()
    {
        _animation = GetComponent<Animation>();
    }

    public void PlayAnimation(string clipName, bool useTimeScale)
    {
        if (Time.timeScale != 1)
        {
            var param = new handAnimaParam(clipName, useTimeScale);
            // Starting by name lets the previous playC be stopped by name first; that overload
            // takes a single argument, hence the parameter object.
            StopCoroutine("playC");
            StartCoroutine("playC", param);
        }
        else
        {
            _animation.Play(clipName);
        }
    }

    private IEnumerator playC(handAnimaParam param)
    {
        IEnumerator playing = AnimationEx.Play(_animation, param.clipName, param.useTimeScale, null);
        // Forwards every value the inner enumerator yields, so Unity waits on each one as if
        // AnimationEx.Play were the coroutine itself.
        while (playing.MoveNext())
        {
            yield return playing.Current;
        }
    }

    private class handAnimaParam
    {
        public string clipName;
        public bool useTimeScale;

        public handAnimaParam(string clipName, bool useTimeScale)
        {
            this.clipName = clipName;
            this.useTimeScale = useTimeScale;
        }
    }
}
