// Stand-in for the Unity engine (UnityEngine): Collider; any collider but a BoxCollider counts as a unit box.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        /// <summary>
        /// Every collider type other than a BoxCollider is treated here as an axis-aligned unit box
        /// around its transform, unlike Unity, where sphere, capsule and mesh colliders keep their
        /// own shapes for raycasts and overlaps.
        /// </summary>
        internal virtual Vector3 BoxCenter { get { return Vector3.zero; } }
        internal virtual Vector3 BoxSize { get { return Vector3.one; } }

        // Enabled, not destroyed, on an active object.
        internal bool Live { get { return enabled && !destroyed && gameObject != null && gameObject.activeInHierarchy; } }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody r = t.GetComponent<Rigidbody>();
                    if (r != null) return r;
                }
                return null;
            }
        }

        // The box in world space: centre, axes (unit) and half extents along them.
        internal void WorldBox(out Vector3 c, out Vector3[] axes, out Vector3 half)
        {
            Transform t = transform;
            Quaternion q = t.rotation;
            Vector3 s = t.lossyScale;
            c = t.TransformPoint(BoxCenter);
            axes = new[] { q * Vector3.right, q * Vector3.up, q * Vector3.forward };
            Vector3 size = BoxSize;
            half = new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)) * 0.5f;
        }

        // Ray against the box: distance of the entry point, or -1 if missed (or the origin is inside).
        internal float Intersect(Vector3 origin, Vector3 dir)
        {
            Vector3 c, h;
            Vector3[] a;
            WorldBox(out c, out a, out h);
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            Vector3 p = c - origin;
            for (int i = 0; i < 3; i++)
            {
                float e = Vector3.Dot(a[i], p), f = Vector3.Dot(a[i], dir);
                if (Mathf.Abs(f) > 1e-9f)
                {
                    float t1 = (e + h[i]) / f, t2 = (e - h[i]) / f;
                    if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
                    if (t1 > tmin) tmin = t1;
                    if (t2 < tmax) tmax = t2;
                    if (tmin > tmax) return -1f;
                }
                else if (-e - h[i] > 0f || -e + h[i] < 0f) return -1f;
            }
            return tmin >= 0f ? tmin : -1f;
        }

        // Oriented boxes overlap (separating axis test).
        internal bool Overlaps(Collider o)
        {
            Vector3 ca, ha, cb, hb;
            Vector3[] a, b;
            WorldBox(out ca, out a, out ha);
            o.WorldBox(out cb, out b, out hb);
            Vector3 d = cb - ca;
            var axes = new System.Collections.Generic.List<Vector3>(a);
            axes.AddRange(b);
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                {
                    Vector3 x = Vector3.Cross(a[i], b[j]);
                    if (x.sqrMagnitude > 1e-6f) axes.Add(x.normalized);
                }
            foreach (Vector3 n in axes)
            {
                float ra = 0f, rb = 0f;
                for (int i = 0; i < 3; i++)
                {
                    ra += ha[i] * Mathf.Abs(Vector3.Dot(a[i], n));
                    rb += hb[i] * Mathf.Abs(Vector3.Dot(b[i], n));
                }
                if (Mathf.Abs(Vector3.Dot(d, n)) > ra + rb) return false;
            }
            return true;
        }
    }
}
