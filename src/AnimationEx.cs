/*
 * Plays a clip and, when useTimeScale is false, drives it frame by frame from real time, so it
 * keeps moving while Time.timeScale is zero.
 */
using UnityEngine;
using System.Collections;

public static class AnimationEx{
     public static IEnumerator Play(this Animation animation, string clipName, bool useTimeScale, System.Action onComplete = null) {
        if (useTimeScale) {
            animation.Play(clipName);
            yield break;
        }
        // Used as a coroutine; control returns after each frame until a non-looping clip ends.
        AnimationState aniState = animation[clipName];

        bool isPlaying = true;
        float progressTime = 0.0F;
        float timer = 0.0F;
        float lastTime = 0.0F;
        float curTime = 0.0F;
        float deltaTime = 0.0F;

        animation.Play(clipName);
        lastTime = Time.realtimeSinceStartup;

        while (isPlaying) {
            curTime = Time.realtimeSinceStartup;
            deltaTime = curTime - lastTime;
            lastTime = curTime;
       
            // Speed is read every frame, so a change made during play takes effect. Example:
            // length 2 s, speed 1, 0.5 s of real time gives normalizedTime 0.25.
            progressTime += animation[clipName].speed * deltaTime;
            aniState.normalizedTime = progressTime / aniState.length;
            // Sample applies the pose at once, since the manual time is set directly.
            animation.Sample();
       
            if (progressTime >= aniState.length) {
                if (aniState.wrapMode != WrapMode.Loop) {
                    isPlaying = false;
                } else {
                    // Looping clips restart from zero and never reach onComplete.
                    progressTime = 0.0f;
                }
            }
       
            yield return new WaitForEndOfFrame();
        }

        yield return null;
        
        if (onComplete != null) {
            Debug.Log(" Start onComplete");
            onComplete();
        }
    }
}
