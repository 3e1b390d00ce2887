// Stand-in for the Unity engine (UnityEngine): GameObject, its components, activation and the scene list.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool m_active = true, inScene, live, keep;
        readonly Transform m_transform;

        public GameObject(string name) : this(name, true) { }
        public GameObject(string name, params Type[] components) : this(name, true) { foreach (Type t in components) AddComponent(t); }
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            m_transform = new Transform();
            Attach(m_transform);
            if (inScene) Register(this);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is accepted as a tag in this stub, whereas Unity throws when a tag is not
        /// defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is stored here, whereas Unity keeps a layer within 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf { get { return m_active; } }
        public bool activeInHierarchy { get { Transform p = m_transform.m_parent; return m_active && (p == null ? inScene : p.gameObject.activeInHierarchy); } }
        internal bool ActiveChain { get { Transform p = m_transform.m_parent; return m_active && (p == null || p.gameObject.ActiveChain); } }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (m_active == value) return;
            m_active = value;
            Sync(this);
        }

        public void SetActiveRecursively(bool state)
        {
            foreach (GameObject g in Tree(this)) g.m_active = state;
            Sync(this);
        }

        internal static List<GameObject> Tree(GameObject root)
        {
            var r = new List<GameObject> { root };
            for (int i = 0; i < r.Count; i++) foreach (Transform c in r[i].m_transform.children) r.Add(c.gameObject);
            return r;
        }

        // Brings the delivered activation state (live) of a hierarchy in line with activeInHierarchy,
        // sending Awake/OnEnable/OnDisable and stopping coroutines of deactivated objects.
        internal static void Sync(GameObject root)
        {
            foreach (GameObject g in Tree(root))
            {
                if (g.destroyed || g.live == g.activeInHierarchy) continue;
                g.live = !g.live;
                foreach (Component c in g.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                    if (!g.live) { Coroutine.StopAll(mb); mb.SyncEnabled(); continue; }
                    if (!mb.awoken) { mb.awoken = true; mb.Call("Awake"); }
                    if (!g.live) break;
                    mb.SyncEnabled();
                }
            }
        }

        // Puts a new hierarchy into the scene and activates it.
        internal static void Register(GameObject root)
        {
            foreach (GameObject g in Tree(root)) if (!g.inScene) { g.inScene = true; scene.Add(g); }
            Sync(root);
        }

        internal void Attach(Component c) { c.m_gameObject = this; components.Add(c); }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            AddRequired(type);
            var c = (Component)Activator.CreateInstance(type, true);
            SerializedDefaults(c);
            Attach(c);
            if (live && c is MonoBehaviour mb) { mb.awoken = true; mb.Call("Awake"); mb.SyncEnabled(); }
            return c;
        }
        internal void AddRequired(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { r.m_Type0, r.m_Type1 })
                    if (t != null && !t.IsAbstract && GetComponent(t) == null) AddComponent(t);
        }

        public Component GetComponent(Type type) { foreach (Component c in components) if (type.IsInstanceOfType(c)) return c; return null; }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component[] GetComponents(Type type) { return components.FindAll(type.IsInstanceOfType).ToArray(); }

        public Component GetComponentInChildren(Type type)
        {
            foreach (GameObject g in Tree(this)) if (g.ActiveChain) { Component c = g.GetComponent(type); if (c != null) return c; }
            return null;
        }
        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var r = new List<Component>();
            foreach (GameObject g in Tree(this)) if (includeInactive || g.ActiveChain) r.AddRange(g.GetComponents(type));
            return r.ToArray();
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c); }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool got = false;
            if (activeInHierarchy)
                foreach (Component c in components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed) got |= mb.Call(methodName, value, true);
            if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            string path = name.TrimStart('/');
            foreach (GameObject g in scene.ToArray())
            {
                if (!g.activeInHierarchy) continue;
                if (path.IndexOf('/') < 0) { if (g.name == name) return g; continue; }
                string[] segs = path.Split('/');
                Transform t = g.m_transform;
                int i = segs.Length - 1;
                for (; i >= 0 && t != null && t.name == segs[i]; i--) t = t.m_parent;
                if (i < 0 && (t == null || !name.StartsWith("/"))) return g;
            }
            return null;
        }

        /// <summary>
        /// A tag that is not defined just gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) { return scene.Find(g => g.activeInHierarchy && g.tag == tag); }
    }
}
