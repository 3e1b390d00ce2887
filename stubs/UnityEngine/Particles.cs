// Stand-in for the Unity engine (UnityEngine): ParticleSystem and the legacy ParticleEmitter; no particles, only
// their settings.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public float duration { get; set; } = 5f;
        public float time { get; set; }

        public void Play() { }
        public void Stop() { }
        public void Clear() { }
    }

    public class ParticleEmitter : Component
    {
        public bool emit { get; set; } = true;
    }
}
