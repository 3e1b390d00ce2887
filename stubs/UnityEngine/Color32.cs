// Stand-in for the Unity engine (UnityEngine): Color32 (byte RGBA).
namespace UnityEngine
{
    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        /// <summary>
        /// This truncates, so 0.999 gives 254 here, where Unity rounds to the nearest byte and
        /// gives 255.
        /// </summary>
        static byte B(float f) { return (byte)(Mathf.Clamp01(f) * 255f); }
        public static implicit operator Color32(Color c) { return new Color32(B(c.r), B(c.g), B(c.b), B(c.a)); }

        public override string ToString() { return string.Format("RGBA({0}, {1}, {2}, {3})", r, g, b, a); }
    }
}
