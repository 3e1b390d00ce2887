// Stand-in for the Unity engine (UnityEngine): enums ForceMode, Space, WrapMode, PlayMode, QueueMode, RenderTextureFormat.
namespace UnityEngine
{
    public enum ForceMode { Acceleration = 5 }
    public enum Space { World = 0, Self = 1 }
    public enum WrapMode { Once = 1, Loop = 2, Default = 0 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum QueueMode { CompleteOthers = 0 }
    public enum RenderTextureFormat { Default = 7 }
}
