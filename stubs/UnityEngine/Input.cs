// Stand-in for the Unity engine (UnityEngine): Input, keys the host presses for one frame, and KeyCode.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), current = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) { return current.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return current.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return current.Contains(key); }
        public static float GetAxis(string axisName) { return 0f; }

        // At the start of a frame the keys pressed since the last frame become current for that frame.
        internal static void NextFrame() { current.Clear(); current.UnionWith(pressed); pressed.Clear(); }
        internal static void Reset() { current.Clear(); pressed.Clear(); }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Home = 278, Menu = 319, Mouse0 = 323
    }
}
