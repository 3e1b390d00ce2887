// Stand-in for the Unity engine (UnityEngine): reads a prefab view (see the team's prefab view format) into an inactive template.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    internal static class PrefabView
    {
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // The template stays outside the scene: not found, not updated, not awoken until instantiated.
        internal static GameObject Parse(string rootName, string[] lines, Action<GameObject> made)
        {
            var root = new GameObject(rootName, false);
            var objs = new Dictionary<string, GameObject> { ["."] = root };
            var sets = new List<Tuple<Component, string, string>>();
            foreach (string line in lines)
            {
                List<string> toks = Tokens(line);
                if (toks.Count == 0 || toks[0].StartsWith("#")) continue;
                GameObject go = Get(objs, toks[0]);
                Component cur = null;
                var added = new List<Component>();
                foreach (string t in toks.GetRange(1, toks.Count - 1))
                {
                    int eq = t.IndexOf('=');
                    if (eq < 0 && t == "inactive") go.m_active = false;
                    else if (eq < 0)
                    {
                        Type ty = FindType(t) ?? throw new Exception("Prefab view " + rootName + ": unknown component " + t);
                        if (ty == typeof(Transform)) cur = go.transform;
                        else { cur = (Component)Activator.CreateInstance(ty, true); Object.SerializedDefaults(cur); go.Attach(cur); added.Add(cur); }
                    }
                    else if (cur != null) sets.Add(Tuple.Create(cur, t.Substring(0, eq), t.Substring(eq + 1)));
                    else Head(go, t.Substring(0, eq), t.Substring(eq + 1));
                }
                foreach (Component c in added) go.AddRequired(c.GetType());
            }
            made(root);
            foreach (var s in sets) Assign(s.Item1, s.Item2, s.Item3, objs);
            return root;
        }

        static GameObject Get(Dictionary<string, GameObject> objs, string path)
        {
            if (objs.TryGetValue(path, out GameObject go)) return go;
            int i = path.LastIndexOf('/');
            GameObject parent = i < 0 ? objs["."] : Get(objs, path.Substring(0, i));
            go = new GameObject(path.Substring(i + 1), false);
            go.transform.m_parent = parent.transform;
            parent.transform.children.Add(go.transform);
            return objs[path] = go;
        }

        static void Head(GameObject go, string key, string v)
        {
            if (key == "tag") go.tag = v;
            else if (key == "layer") go.layer = int.TryParse(v, out int n) ? n : LayerMask.NameToLayer(v);
            else if (key == "pos") go.transform.m_pos = (Vector3)Convert(v, typeof(Vector3), null);
            else if (key == "rot") go.transform.m_rot = Quaternion.Euler((Vector3)Convert(v, typeof(Vector3), null));
            else if (key == "scale") go.transform.m_scale = (Vector3)Convert(v, typeof(Vector3), null);
            else throw new Exception("Prefab view: unknown setting " + key + " on " + go.name);
        }

        static void Assign(Component c, string key, string v, Dictionary<string, GameObject> objs)
        {
            Type type = c.GetType();
            if (key == "clips" && c is Animation)
            {
                foreach (string clip in v.Split(';'))
                {
                    string[] p = clip.Split(':');
                    ((Animation)c).DeclareClip(p[0], p.Length > 1 ? float.Parse(p[1], CultureInfo.InvariantCulture) : 1f);
                }
                return;
            }
            // Unity's serializer only fills public or [SerializeField] fields, but this lookup
            // writes any field, private ones included, and also settable properties, so a view can
            // set values that Unity would never load.
            for (Type k = type; k != null; k = k.BaseType)
            {
                FieldInfo f = k.GetField(key, All);
                if (f != null) { f.SetValue(c, Convert(v, f.FieldType, objs)); return; }
                PropertyInfo p = k.GetProperty(key, All);
                if (p != null && p.GetSetMethod(true) != null) { p.SetValue(c, Convert(v, p.PropertyType, objs)); return; }
            }
            throw new Exception("Prefab view: " + type.Name + " has no field or property " + key);
        }

        static object Convert(string v, Type t, Dictionary<string, GameObject> objs)
        {
            Type elem = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
            if (elem != null)
            {
                string[] parts = v.Length == 0 ? new string[0] : v.Split(';');
                IList list = t.IsArray ? Array.CreateInstance(elem, parts.Length) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < parts.Length; i++)
                {
                    object e = Convert(parts[i], elem, objs);
                    if (t.IsArray) list[i] = e; else list.Add(e);
                }
                return list;
            }
            if (v.StartsWith("@") && objs != null)
            {
                string path = v.Substring(1);
                if (!objs.TryGetValue(path, out GameObject g)) throw new Exception("Prefab view: no object at " + path);
                return Adapt(g, t);
            }
            if (v.StartsWith("Resources:")) return Adapt(Resources.Load(v.Substring(10)), t);
            if (t == typeof(string)) return v;
            if (t.IsEnum) return Enum.Parse(t, v, true);
            if (t == typeof(bool)) return v == "1" || bool.Parse(v);
            if (t.IsPrimitive) return System.Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
            float[] n = Array.ConvertAll(v.Split(','), s => float.Parse(s, CultureInfo.InvariantCulture));
            float N(int i, float d) { return i < n.Length ? n[i] : d; }
            if (t == typeof(Vector2)) return new Vector2(N(0, 0), N(1, 0));
            if (t == typeof(Vector3)) return new Vector3(N(0, 0), N(1, 0), N(2, 0));
            if (t == typeof(Vector4)) return new Vector4(N(0, 0), N(1, 0), N(2, 0), N(3, 0));
            if (t == typeof(Color)) return new Color(N(0, 0), N(1, 0), N(2, 0), N(3, 1));
            throw new Exception("Prefab view: cannot read " + v + " as " + t.Name);
        }

        // An asset or prefab object as the field's type: the GameObject, or its component of that type.
        static object Adapt(Object o, Type t)
        {
            if (o == null || t.IsInstanceOfType(o)) return o;
            GameObject g = o as GameObject ?? (o as Component)?.gameObject;
            if (g == null) return null;
            if (t == typeof(GameObject)) return g;
            // An interface-typed field gets a component here, though Unity does not serialize
            // fields of interface type.
            return typeof(Component).IsAssignableFrom(t) || t.IsInterface ? g.GetComponent(t) : null;
        }

        static List<string> Tokens(string line)
        {
            var r = new List<string>();
            var sb = new StringBuilder();
            bool quoted = false, any = false;
            for (int i = 0; i < line.Length; i++)
            {
                char ch = line[i];
                if (ch == '"') { quoted = !quoted; any = true; }
                else if (quoted && ch == '\\' && i + 1 < line.Length) { char e = line[++i]; sb.Append(e == 'n' ? '\n' : e); }
                else if (!quoted && char.IsWhiteSpace(ch)) { if (any) r.Add(sb.ToString()); sb.Clear(); any = false; }
                else { sb.Append(ch); any = true; }
            }
            if (any) r.Add(sb.ToString());
            return r;
        }

        // A component type by simple (or full) name in any loaded assembly, loading referenced ones if needed.
        static Type FindType(string name)
        {
            if (types.TryGetValue(name, out Type t)) return t;
            if ((t = Scan(name)) == null)
            {
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                    foreach (AssemblyName r in a.GetReferencedAssemblies())
                        if (!r.Name.StartsWith("System") && !r.Name.StartsWith("Microsoft")) try { Assembly.Load(r); } catch (Exception) { }
                t = Scan(name);
            }
            if (t != null) types[name] = t;
            return t;
        }

        static Type Scan(string name)
        {
            Type t = null;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a != typeof(Component).Assembly && Array.TrueForAll(a.GetReferencedAssemblies(), r => r.Name != "UnityEngine")) continue;
                Type[] all;
                try { all = a.GetTypes(); } catch (ReflectionTypeLoadException e) { all = Array.FindAll(e.Types, x => x != null); }
                foreach (Type x in all)
                    if ((x.Name == name || x.FullName == name) && typeof(Component).IsAssignableFrom(x) && !x.IsAbstract && (t == null || x.Namespace == null)) t = x;
            }
            return t;
        }
    }
}
