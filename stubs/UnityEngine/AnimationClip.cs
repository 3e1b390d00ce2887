// Stand-in for the Unity engine (UnityEngine): AnimationClip, a blank placeholder with a length (1 s unless declared).
namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; internal set; } = 1f;
    }
}
