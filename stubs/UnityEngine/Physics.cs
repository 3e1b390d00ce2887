// Stand-in for the Unity engine (UnityEngine): Physics; raycasts against collider boxes and trigger messages.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Ray ray, out RaycastHit hit, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hit, distance, layerMask);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] all = RaycastAll(origin, direction, distance, layerMask);
            hit = all.Length > 0 ? all[0] : new RaycastHit();
            return all.Length > 0;
        }

        // Every hit along the ray, nearest first.
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            Vector3 dir = direction.normalized;
            if (dir.sqrMagnitude == 0f) return hits.ToArray();
            foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
            {
                if (!c.Live || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float t = c.Intersect(origin, dir);
                if (t >= 0f && t <= distance)
                    hits.Add(new RaycastHit { collider = c, distance = t, point = origin + dir * t });
            }
            // Unity makes no promise about the order of RaycastAll results; this stub sorts them,
            // so code that treats the first element as the nearest hit works here but may not in
            // Unity.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }
        // Called by the player loop: OnTriggerEnter to both sides when a collider with a Rigidbody starts to
        // overlap another one and either is a trigger. Also tells renderers' visibility changes.
        internal static void Step(float dt)
        {
            var all = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType(typeof(Collider))) if (c.Live) all.Add(c);
            var rb = all.ConvertAll(c => c.attachedRigidbody);
            var now = new HashSet<(Collider, Collider)>();
            var enter = new List<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (rb[i] == rb[j] || (!a.isTrigger && !b.isTrigger) || !a.Overlaps(b)) continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b)) && !touching.Contains((b, a))) enter.Add((a, b));
                }
            // Only newly entering pairs are reported: unlike Unity, this stub never sends
            // OnTriggerStay or OnTriggerExit, and pairs where neither side is a trigger are
            // skipped above, so OnCollisionEnter is never sent either.
            touching = now;
            foreach (var p in enter)
            {
                Send(p.Item1, p.Item2);
                Send(p.Item2, p.Item1);
            }
            Renderer.UpdateVisibility();
        }

        static void Send(Collider self, Collider other)
        {
            self.gameObject.SendMessage("OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
            Rigidbody r = self.attachedRigidbody;
            if (r != null && r.gameObject != self.gameObject) r.gameObject.SendMessage("OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
        }
    }
}
