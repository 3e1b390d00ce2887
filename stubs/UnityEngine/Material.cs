// Stand-in for the Unity engine (UnityEngine): Material and Shader, blank placeholders; a material keeps its main
// texture and render queue.
namespace UnityEngine
{
    public class Material : Object
    {
        internal Material() { name = "Default-Material"; }
        public Material(Shader shader) { name = shader != null ? shader.name : ""; }
        public Material(Material source) { name = source.name; renderQueue = source.renderQueue; mainTexture = source.mainTexture; }

        public int renderQueue { get; set; } = 2000;
        public Texture mainTexture { get; set; }

        // Shader values only change how a material is drawn, and nothing is drawn.
        public void SetFloat(string name, float value) { }
    }

    public class Shader : Object
    {
        public bool isSupported { get { return true; } }
    }
}
