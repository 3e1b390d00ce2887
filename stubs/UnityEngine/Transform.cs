// Stand-in for the Unity engine (UnityEngine): Transform, the hierarchy with local and world position, rotation, scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Vector3 m_pos, m_scale = Vector3.one;
        internal Quaternion m_rot = Quaternion.identity;
        internal Transform m_parent;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition { get { return m_pos; } set { m_pos = value; } }
        public Quaternion localRotation { get { return m_rot; } set { m_rot = value; } }
        public Vector3 localScale { get { return m_scale; } set { m_scale = value; } }
        public Vector3 localEulerAngles { get { return m_rot.eulerAngles; } set { m_rot = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return m_parent == null ? m_pos : m_parent.TransformPoint(m_pos); }
            set { m_pos = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return m_parent == null ? m_rot : m_parent.rotation * m_rot; }
            set { m_rot = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return m_parent == null ? m_scale : Vector3.Scale(m_parent.lossyScale, m_scale); } }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = m_pos + m_rot * Vector3.Scale(m_scale, p);
            return m_parent == null ? v : m_parent.TransformPoint(v);
        }
        public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(m_rot) * ((m_parent == null ? p : m_parent.InverseTransformPoint(p)) - m_pos);
            return new Vector3(Div(v.x, m_scale.x), Div(v.y, m_scale.y), Div(v.z, m_scale.z));
        }
        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

        public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(d, worldUp);
        }

        public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles, Space.Self); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
        public void Rotate(Vector3 eulerAngles, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulerAngles);
            if (relativeTo == Space.Self) m_rot = m_rot * q; else rotation = q * rotation;
        }
        public void Translate(Vector3 translation, Space relativeTo) { position += relativeTo == Space.Self ? TransformDirection(translation) : translation; }

        // Setting the parent keeps the world position, rotation and (as near as it can) scale, like Unity.
        public Transform parent
        {
            get { return m_parent; }
            set
            {
                if (value == m_parent) return;
                for (Transform p = value; p != null; p = p.m_parent) if (p == this) return;
                Vector3 pos = position, scale = lossyScale;
                Quaternion rot = rotation;
                m_parent?.children.Remove(this);
                m_parent = value;
                value?.children.Add(this);
                position = pos; rotation = rot;
                if (value != null) { Vector3 ps = value.lossyScale; scale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z)); }
                m_scale = scale;
                if (value != null && value.gameObject.inScene && !gameObject.inScene) GameObject.Register(gameObject);
                else GameObject.Sync(gameObject);
            }
        }

        public Transform root { get { return m_parent == null ? this : m_parent.root; } }

        public int childCount { get { return children.Count; } }
        public int GetChildCount() { return children.Count; }
        /// <summary>
        /// An index out of range throws ArgumentOutOfRangeException from the list here, where Unity
        /// throws its own UnityException.
        /// </summary>
        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// Enumerates a copy of the child list, so children reparented during a foreach are still
        /// visited, unlike Unity, whose enumerator reads the live children by index.
        /// </summary>
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        // Direct path segments from this transform, "a/b/c"; inactive children are found too.
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string seg in name.Split('/'))
            {
                t = t.children.Find(c => c.name == seg);
                if (t == null) return null;
            }
            return t;
        }
        public Transform FindChild(string name) { return Find(name); }
    }
}
