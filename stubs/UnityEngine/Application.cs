// Stand-in of the Unity engine's Application: answers from the host's EngineSettings and checks the build.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Security.Cryptography;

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
        public static bool genuine => IsGameAssemblyAsBuilt();
        public static bool genuineCheckAvailable => true;
        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static bool isMobilePlatform => true;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        public static void OpenURL(string url) => Console.Out.WriteLine("OpenURL " + url);
        public static void Quit() => Engine.SendQuit();

        // The engine's check of its build: the loaded game assembly (the scripts, "Game") must match
        // the hash that its build recorded beside it.
        static bool IsGameAssemblyAsBuilt()
        {
            Assembly game = AssemblyLoadContext.GetLoadContext(typeof(Application).Assembly).Assemblies.FirstOrDefault(a => a.GetName().Name == "Game");
            string record = game?.Location + ".sha256";
            if (game == null || game.Location == "" || !File.Exists(record)) return false;
            string hash = Convert.ToHexString(SHA256.HashData(File.ReadAllBytes(game.Location)));
            return string.Equals(hash, File.ReadAllText(record).Trim(), StringComparison.OrdinalIgnoreCase);
        }
    }
}
