// Stand-in for the Unity engine (UnityEngine): Renderer and its kinds (Mesh, SkinnedMesh, Trail). Nothing is drawn;
// a renderer counts as visible while it is enabled on an active object.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [NonSerialized] bool own, seen;
        static readonly List<Renderer> shown = new List<Renderer>();

        public Material sharedMaterial { get; set; } = new Material();
        public bool enabled { get; set; } = true;
        public bool isVisible { get { return enabled && !destroyed && gameObject != null && gameObject.activeInHierarchy; } }

        // This renderer's own copy of its material, made on first use, as in Unity.
        public Material material
        {
            get
            {
                if (!own && sharedMaterial != null) { sharedMaterial = new Material(sharedMaterial); own = true; }
                return sharedMaterial;
            }
            set { sharedMaterial = value; own = true; }
        }

        // Sends OnBecameVisible / OnBecameInvisible when that changes (called each physics step).
        internal static void UpdateVisibility()
        {
            foreach (Renderer r in FindObjectsOfType(typeof(Renderer)))
                if (!r.seen && r.isVisible)
                {
                    r.seen = true;
                    shown.Add(r);
                    r.gameObject.SendMessage("OnBecameVisible", SendMessageOptions.DontRequireReceiver);
                }
            foreach (Renderer r in shown.ToArray())
                if (!r.isVisible)
                {
                    r.seen = false;
                    shown.Remove(r);
                    if (!r.destroyed) r.gameObject.SendMessage("OnBecameInvisible", SendMessageOptions.DontRequireReceiver);
                }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public float startWidth { get; set; } = 1f;
    }
}
