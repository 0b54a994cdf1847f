// Stand-in of the Unity engine's Input: key and mouse edges come from Engine.PressKey / Engine.Touch.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly object s_Lock = new object();
        static readonly List<KeyCode> s_Pending = new List<KeyCode>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }
        public static bool multiTouchEnabled { get; set; } = true;
        public static int touchCount => 0;
        public static bool anyKeyDown => s_Down.Count > 0;
        public static bool anyKey => s_Down.Count > 0;

        public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => s_Up.Contains(key);
        /// <summary>
        /// GetKey and anyKey read the same one-frame set as GetKeyDown, so a key counts as held
        /// only in the frame after Press; in Unity they stay true while the key is down. touchCount
        /// is fixed at 0.
        /// </summary>
        public static bool GetKey(KeyCode key) => s_Down.Contains(key);
        public static bool GetMouseButtonDown(int button) => s_Down.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => s_Up.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButton(int button) => s_Down.Contains(KeyCode.Mouse0 + button);

        internal static void Press(KeyCode key)
        {
            lock (s_Lock) s_Pending.Add(key);
        }

        internal static void NextFrame()
        {
            s_Up.Clear();
            s_Up.UnionWith(s_Down);
            s_Down.Clear();
            lock (s_Lock)
            {
                s_Down.UnionWith(s_Pending);
                s_Pending.Clear();
            }
        }

        internal static void Reset()
        {
            lock (s_Lock) s_Pending.Clear();
            s_Down.Clear();
            s_Up.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
