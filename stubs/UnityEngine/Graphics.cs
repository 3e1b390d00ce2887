// Stand-in for the Unity engine (UnityEngine): Graphics and StaticBatchingUtility; nothing is drawn, so both do nothing.
namespace UnityEngine
{
    public class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public class StaticBatchingUtility
    {
        public static void Combine(GameObject staticBatchRoot) { }
    }
}
