// Stand-in for the Unity engine (UnityEngine): AudioSource and AudioClip. Silent; a source counts as playing for its
// clip's length (or until stopped, when it loops).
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
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get; set; }
        public bool isPlaying { get { return playing; } }

        public void Play() { playing = clip != null; time = 0f; }
        public void Stop() { playing = false; time = 0f; }
        public void Pause() { playing = false; }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }

        internal override void EngineUpdate(float dt)
        {
            if (!playing) return;
            time += dt * pitch;
            if (clip == null || (!loop && time >= clip.length)) Stop();
            else if (loop && clip.length > 0f) time %= clip.length;
        }
    }
}
