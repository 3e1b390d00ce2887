using UnityEngine;

namespace jalriNor.Utility
{
    public static class MathfHelper
    {
        /// <summary>
        /// Signed angle in degrees (-180..180) from one direction to another, both seen in the plane
        /// across axis; positive turns clockwise looking down the axis.
        /// </summary>
        public static float AlignedAngle(Vector3 from, Vector3 to, Vector3 axis)
        {
            Vector3 a = from - Vector3.Project(from, axis);
            Vector3 b = to - Vector3.Project(to, axis);
            float angle = Vector3.Angle(a, b);
            return Vector3.Dot(axis, Vector3.Cross(a, b)) < 0 ? -angle : angle;
        }
    }
}
