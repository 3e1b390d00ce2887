// Stand-in for the Unity engine (UnityEngine): Input, keys the host presses for one frame, and KeyCode.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), current = new HashSet<KeyCode>();

        public static bool GetKeyUp(KeyCode key) { return current.Contains(key); }
        public static float GetAxis(string axisName) { return 0f; }

        // At the start of a frame the keys pressed since the last frame become current for that frame.
        internal static void NextFrame() { current.Clear(); current.UnionWith(pressed); pressed.Clear(); }
        internal static void Reset() { current.Clear(); pressed.Clear(); }
    }

    public enum KeyCode { Escape = 27, Q = 113, T = 116, V = 118, W = 119 }
}
