// Stand-in of the Unity engine's player loop: the host API that the Player and the tests drive.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace UnityEngine
{
    public class EngineSettings
    {
        public List<string> resourceRoots = new List<string>();
        public string persistentDataPath;
        public string identifier;
        public string version;
        public string productName;
        public int versionCode;
        public string androidId;
    }

    public static class Engine
    {
        static readonly ConcurrentQueue<Action> s_Posted = new ConcurrentQueue<Action>();

        public static EngineSettings settings { get; private set; } = new EngineSettings();
        public static bool quitRequested { get; private set; }
        // A paused application runs no frames: timers and coroutines stand still until it resumes.
        public static bool paused { get; private set; }
        public static event Action onFrame;

        public static void Setup(EngineSettings s)
        {
            settings = s;
            quitRequested = paused = false;
            while (s_Posted.TryDequeue(out _)) { }
            Lifecycle.Reset();
            CoroutineRunner.Reset();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reset();
            Resources.Reset();
        }

        public static void Step(float dt)
        {
            if (paused) return;
            Time.Advance(dt);
            for (int n = s_Posted.Count; n > 0 && s_Posted.TryDequeue(out Action a); n--)
            {
                Guard(a);
            }
            Input.NextFrame();
            Lifecycle.RunStart();
            Lifecycle.RunUpdate("Update");
            CoroutineRunner.RunPhase(false);
            if (onFrame != null) foreach (Action h in onFrame.GetInvocationList()) Guard(h);
            Lifecycle.RunUpdate("LateUpdate");
            CoroutineRunner.RunPhase(true);
            Lifecycle.RunDestroys();
        }

        public static void Post(Action a) => s_Posted.Enqueue(a);

        public static void SendPause(bool pause)
        {
            paused = pause;
            Lifecycle.Broadcast("OnApplicationPause", pause);
        }

        public static void SendFocus(bool focus) => Lifecycle.Broadcast("OnApplicationFocus", focus);

        public static void SendQuit()
        {
            Lifecycle.Broadcast("OnApplicationQuit");
            quitRequested = true;
        }

        public static void PressKey(KeyCode k) => Input.Press(k);

        public static void MovePointer(Vector3 screenPos) => Input.mousePosition = screenPos;

        public static void Touch(Vector3 screenPos)
        {
            Input.mousePosition = screenPos;
            Input.Press(KeyCode.Mouse0);
        }

        public static List<GameObject> GetRootObjects() => new List<GameObject>(Lifecycle.Roots());

        static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}
