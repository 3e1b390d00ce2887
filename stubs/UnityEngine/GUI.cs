// Stand-in for the Unity engine (UnityEngine): GUI, GUIStyle and Gizmos (nothing is drawn; OnGUI/OnDrawGizmos are never called).
namespace UnityEngine
{
    public static class GUI
    {
        public static bool Button(Rect position, string text) { return false; }
    }

    public class GUIStyle { }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Ray r) { }
    }
}
