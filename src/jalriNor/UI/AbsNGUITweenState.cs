/*
 * Shows and hides a UI state by playing the NGUI tweeners found below this.go's transform.
 * Entering, by push or by pop, calls Active(true), then Reset with the messages, then plays every
 * Once-style tweener forward, and the coroutine ends in its first step. Leaving plays the same
 * tweeners in reverse. It then waits in real seconds for the one that ends latest, and only after
 * that calls Active(false).
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 状态：以使用NGUI的Tweener的gameobject作为state
/// </summary>
namespace jalriNor.UI
{
    public abstract class AbsNGUITweenState : ak_NGUIState
    {
        protected AbsNGUITweenState()
        {
        }

        //--------------------------Overrides--------------------------
        public override IEnumerator PushIn(IUIState state, params object[] messages)
        {
            Debug.Log("hahhahahPushIn打开" + state.ToString());
            Active(true);
            Reset(messages);
            TweenerPlayForward(this.go.transform);
              
            yield break;
        }

        public override IEnumerator PushOut(IUIState state, params object[] messages)
        {
            float delay = 0;
            TweenerPlayReverse(this.go.transform, ref delay);
            // The wait enumerator is stepped here, yielding null after each step, so the caller's
            // coroutine resumes once per step until the wait reports it has ended.
            IEnumerator wait = new jalriNor.Async.WaitForRealSeconds(delay).CoroutineMethod();
            while (wait.MoveNext())
            {
                yield return null;
            }
            Active(false);
        }
         
        public override IEnumerator PopIn(IUIState state, params object[] messages)
        {  
            Debug.Log("hahhahahPopIn打开" + state.ToString());
             
            Active(true);
            Reset(messages);
            TweenerPlayForward(this.go.transform);
           
            yield break;
        }

        public override IEnumerator PopOut(IUIState state, params object[] messages)
        {
            float delay = 0;
            TweenerPlayReverse(this.go.transform, ref delay);
            IEnumerator wait = new jalriNor.Async.WaitForRealSeconds(delay).CoroutineMethod();
            while (wait.MoveNext())
            {
                yield return null;
            }
            Active(false);
        }

        // 对物体下边的tweener进行动画播放
        private void TweenerPlayForward(Transform t)
        {
            // Walks all descendants depth first, but never looks at a UITweener on the root
            // transform itself; tweeners whose style is not Once are neither played nor counted.
            for (int i = 0; i < t.childCount; i++)
            {
                Transform child = t.GetChild(i);
                UITweener tween = child.GetComponent<UITweener>();
                if (null != tween && tween.style == UITweener.Style.Once)
                {
                    tween.PlayForward();
                }
                TweenerPlayForward(child);
            }
        }

        // 反转播放物体下边的tweener动画
        private void TweenerPlayReverse(Transform t, ref float max)
        {
            for (int i = 0; i < t.childCount; i++)
            {
                Transform child = t.GetChild(i);
                UITweener tween = child.GetComponent<UITweener>();
                if (null != tween && tween.style == UITweener.Style.Once)
                {
                    tween.PlayReverse();
                    // Keeps the latest end time across all tweeners. With one tweener at delay 0.2
                    // and duration 0.3 and another at delay 0 and duration 0.4, the end times are
                    // 0.5 and 0.4, so max ends as 0.5.
                    float end = tween.delay + tween.duration;
                    max = end <= max ? max : end;
                }
                TweenerPlayReverse(child, ref max);
            }
        }
    }
}
