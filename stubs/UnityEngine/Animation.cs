// Stand-in for the Unity engine (UnityEngine): legacy Animation. Clips are blank placeholders with the length their
// view declares; playing only advances each state's time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        List<AnimationClip> clips = new List<AnimationClip>();
        [NonSerialized] Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        [NonSerialized] List<AnimationState> queued = new List<AnimationState>();

        public bool isPlaying { get { foreach (AnimationState s in States()) if (s.enabled) return true; return false; } }

        // Called by the prefab view reader for `Animation clips=name:length;...`.
        internal void DeclareClip(string name, float length)
        {
            AddClip(new AnimationClip { length = length }, name);
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            clips.RemoveAll(c => c.name == newName);
            clips.Add(new AnimationClip { name = newName, length = clip.length });
            states.Remove(newName);
        }
        // Clips run at 30 frames a second.
        public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame)
        {
            AddClip(new AnimationClip { length = (lastFrame - firstFrame) / 30f }, newName);
        }
        public AnimationClip GetClip(string name) { return clips.Find(c => c.name == name); }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                if (name == null) return null;
                if (!states.TryGetValue(name, out s))
                {
                    AnimationClip c = GetClip(name);
                    if (c == null) return null;
                    states[name] = s = new AnimationState(name, c);
                }
                return s;
            }
        }

        IEnumerable<AnimationState> States() { foreach (AnimationClip c in clips.ToArray()) yield return this[c.name]; }

        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState s = this[animation];
            if (s == null) { Debug.Log("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
            foreach (AnimationState o in States())
                if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) Halt(o);
            queued.Remove(s);
            s.enabled = true;
            return true;
        }
        /// <summary>
        /// Unity blends the states' weights over fadeLength. This stub ignores fadeLength and plays
        /// the state at once.
        /// </summary>
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }

        /// <summary>
        /// The queue argument is ignored: the state always waits until nothing is playing, where
        /// Unity's PlayNow starts it at once. The same state is returned, not a queued copy as in
        /// Unity.
        /// </summary>
        public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue)
        {
            AnimationState s = this[animation];
            if (s == null) return null;
            if (!isPlaying) Play(animation);
            else if (!queued.Contains(s)) queued.Add(s);
            return s;
        }

        public void Stop() { foreach (AnimationState s in States()) Halt(s); queued.Clear(); }
        public void Stop(string name) { AnimationState s = this[name]; if (s != null) { Halt(s); queued.Remove(s); } }
        /// <summary>
        /// Unity applies the current states to the object here. This stub does nothing.
        /// </summary>
        public void Sample() { }

        static void Halt(AnimationState s) { s.enabled = false; s.time = 0f; }

        internal override void EngineUpdate(float dt)
        {
            foreach (AnimationState s in States())
            {
                if (!s.enabled) continue;
                s.time += dt * s.speed;
                if (s.wrapMode != WrapMode.Loop && (s.speed >= 0f ? s.time >= s.length : s.time <= 0f)) Halt(s);
            }
            if (queued.Count > 0 && !isPlaying)
            {
                AnimationState next = queued[0];
                Play(next.name);
            }
        }
    }
}
