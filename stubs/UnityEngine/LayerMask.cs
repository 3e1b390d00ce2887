// Stand-in for the Unity engine (UnityEngine): LayerMask with the project's layers (user layers from 8 on).
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Arrow", "Shield", "Bow", "UIEffect" };
        int m_Mask;

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }
        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
    }
}
