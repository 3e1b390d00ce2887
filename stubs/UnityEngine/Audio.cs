// Stand-in for the Unity engine (UnityEngine): AudioSource and AudioClip. Silent; a source counts as playing for its
// clip's length.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        [NonSerialized] bool playing;

        public AudioClip clip { get; set; } = new AudioClip { name = "clip" };
        public float time { get; set; }
        public bool isPlaying { get { return playing; } }

        public void Play() { playing = clip != null; time = 0f; }
        public void Stop() { playing = false; time = 0f; }

        internal override void EngineUpdate(float dt)
        {
            if (!playing) return;
            time += dt;
            if (clip == null || time >= clip.length) Stop();
        }
    }
}
