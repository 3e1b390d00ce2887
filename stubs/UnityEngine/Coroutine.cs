// Stand-in for the Unity engine (UnityEngine): coroutines and what they can yield.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();
        internal static bool inEndOfFrame;
        MonoBehaviour owner;
        IEnumerator routine;
        string method;
        object wait;
        int frame;
        float until;
        internal bool done;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
        {
            // A null routine gives null in this stub, unlike Unity, which throws a
            // NullReferenceException.
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, method = method };
            running.Add(co);
            co.Advance();
            return co;
        }

        void Advance()
        {
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Player.Fail(e); more = false; }
            if (done) return;
            if (!more) { done = true; running.Remove(this); return; }
            wait = routine.Current;
            frame = Time.frameCount;
            if (wait is WaitForSeconds w) until = Time.time + w.seconds;
            else if (wait is WaitForEndOfFrame) frame = inEndOfFrame ? frame + 1 : frame;
            else if (wait is IEnumerator e) wait = Start(owner, e, null);
        }

        bool Ready(bool endOfFrame)
        {
            if (wait is WaitForEndOfFrame) return endOfFrame && Time.frameCount >= frame;
            if (endOfFrame) return false;
            if (wait is Coroutine c) return c.done;
            if (Time.frameCount <= frame) return false;
            if (wait is WaitForSeconds) return Time.time >= until;
            if (wait is AsyncOperation a) return a.isDone;
            return true;
        }

        // One pass over the coroutines: the normal pass after Update, or the end-of-frame pass.
        internal static void Resume(bool endOfFrame)
        {
            inEndOfFrame = endOfFrame;
            foreach (Coroutine co in running.ToArray())
                if (!co.done && co.Ready(endOfFrame)) co.Advance();
            inEndOfFrame = false;
        }

        internal static void Stop(MonoBehaviour owner, string method)
        {
            foreach (Coroutine co in running.ToArray())
                if (co.owner == (object)owner && (method == null || co.method == method)) { co.done = true; running.Remove(co); }
        }
        internal static void StopAll(MonoBehaviour owner) { Stop(owner, null); }
    }
}
