// Stand-in for the Unity engine (UnityEngine): Texture, Texture2D and RenderTexture, blank placeholders with a size.
namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width; this.height = height; this.format = format;
        }

        public RenderTextureFormat format { get; set; }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default)
        {
            return new RenderTexture(width, height, depthBuffer, format);
        }
        /// <summary>
        /// Does nothing here; Unity returns the texture to the pool that GetTemporary reuses.
        /// </summary>
        public static void ReleaseTemporary(RenderTexture temp) { }
    }
}
