// Stand-in for the Unity engine (UnityEngine): Material and Shader, blank placeholders that keep their properties.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();

        internal Material() { name = "Default-Material"; shader = new Shader(); }
        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            renderQueue = source.renderQueue;
            props = new Dictionary<string, object>(source.props);
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public bool HasProperty(string name) { return props.ContainsKey(name); }
        public void SetFloat(string name, float value) { props[name] = value; }
        public float GetFloat(string name) { object v; return props.TryGetValue(name, out v) && v is float f ? f : 0f; }
        public void SetColor(string name, Color value) { props[name] = value; }
        public Color GetColor(string name) { object v; return props.TryGetValue(name, out v) && v is Color c ? c : Color.white; }
        public void SetTexture(string name, Texture value) { props[name] = value; }
        public Texture GetTexture(string name) { object v; return props.TryGetValue(name, out v) ? v as Texture : null; }
    }

    public class Shader : Object
    {
        public bool isSupported { get { return true; } }

        public static Shader Find(string name) { return new Shader { name = name }; }
    }
}
