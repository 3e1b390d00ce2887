// Stand-in for the Unity engine (UnityEngine): Random (int Range excludes max, float Range includes it).
namespace UnityEngine
{
    public sealed class Random
    {
        static System.Random rng = new System.Random();
        /// <summary>
        /// Never returns 1 here, as NextDouble stays below 1; Unity's value includes 1.
        /// </summary>
        public static float value { get { return (float)rng.NextDouble(); } }

        public static float Range(float min, float max) { return min + (max - min) * value; }
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
        public static int RandomRange(int min, int max) { return Range(min, max); }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }
    }
}
