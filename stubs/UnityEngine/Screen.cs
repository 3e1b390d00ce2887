// Stand-in for the Unity engine (UnityEngine): Screen, a setting (a landscape phone by default), and SystemInfo.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static float dpi { get; set; } = 320f;
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "UnityEngine stand-in"; } }
    }
}
