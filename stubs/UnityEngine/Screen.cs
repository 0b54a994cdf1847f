// Stand-in of the Unity engine's Screen and SystemInfo (a 1080x1920 portrait phone).
namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Always 1080 here, unlike Unity, which returns the actual screen width.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
        public static float dpi => 440f;
        public static int sleepTimeout { get; set; } = -2;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => Engine.settings.androidId;
        public static string deviceModel => "Android Device";
        public static string operatingSystem => "Android OS";
    }
}

namespace UnityEngine
{
    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
