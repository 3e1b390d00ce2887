using System.Collections;
using UnityEngine;

namespace jalriNor.Async
{
    /// <summary>
    /// Waits in real time, so it still ends while Time.timeScale is zero.
    /// </summary>
    public class WaitForRealSeconds : AbsCustomCoroutine
    {
        private float seconds;

        public WaitForRealSeconds(float seconds)
        {
            this.seconds = seconds;
        }

        /// <summary>
        /// Counts from its first step; each step yields null until the time has passed.
        /// </summary>
        public override IEnumerator CoroutineMethod()
        {
            float end = Time.realtimeSinceStartup + seconds;
            while (Time.realtimeSinceStartup < end)
            {
                yield return null;
            }
        }
    }
}
