// Stand-in for the Unity engine (UnityEngine): ParticleSystem and the legacy ParticleEmitter; no particles, only
// their play state and settings.
using System;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [NonSerialized] bool playing, started;

        public float duration { get; set; } = 5f;
        public float time { get; set; }
        public bool loop { get; set; } = true;
        public bool playOnAwake { get; set; } = true;
        public float startSize { get; set; } = 1f;
        public float startSpeed { get; set; } = 5f;
        public bool isPlaying { get { return playing; } }

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            foreach (ParticleSystem p in Parts(withChildren)) { p.playing = p.started = true; }
        }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { foreach (ParticleSystem p in Parts(withChildren)) { p.playing = false; p.started = true; } }
        public void Clear() { }
        public void Clear(bool withChildren) { }

        ParticleSystem[] Parts(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }

        internal override void EngineUpdate(float dt)
        {
            if (!started) { started = true; playing = playOnAwake; }
            if (!playing) return;
            time += dt;
            if (time < duration) return;
            if (loop) time %= duration;
            else { time = duration; playing = false; }
        }
    }

    public class ParticleEmitter : Component
    {
        public bool enabled { get; set; } = true;
        public bool emit { get; set; } = true;
    }
}
