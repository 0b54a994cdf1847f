// Stand-in of the Unity engine's Application: answers from the host's EngineSettings.
using System;

namespace UnityEngine
{
    public static class Application
    {
        public static string identifier => Engine.settings.identifier;
        public static string version => Engine.settings.version;
        public static string productName => Engine.settings.productName;
        public static string persistentDataPath => Engine.settings.persistentDataPath;
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool genuine => true;
        public static bool genuineCheckAvailable => true;
        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static bool isMobilePlatform => true;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        public static void OpenURL(string url) => Console.Out.WriteLine("OpenURL " + url);
        public static void Quit() => Engine.SendQuit();
    }
}
