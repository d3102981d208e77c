// Stand-in for the Unity engine: Screen, a fixed size the host may set.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
        public static float dpi { get; internal set; } = 160f;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }
}
