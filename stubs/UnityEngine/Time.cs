// Stand-in of the Unity engine's Time: advanced only by Engine.Step, never by the wall clock.
namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time, s_Unscaled;
        internal static float s_Delta, s_UnscaledDelta;
        internal static int s_Frame;

        public static float time => (float)s_Time;
        public static float deltaTime => s_Delta;
        public static float unscaledTime => (float)s_Unscaled;
        public static float unscaledDeltaTime => s_UnscaledDelta;
        public static float realtimeSinceStartup => (float)s_Unscaled;
        /// <summary>
        /// Same as time here and never reset by loading a scene, unlike in Unity.
        /// </summary>
        public static float timeSinceLevelLoad => (float)s_Time;
        public static int frameCount => s_Frame;
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float dt)
        {
            s_UnscaledDelta = dt;
            s_Delta = dt * timeScale;
            s_Unscaled += dt;
            s_Time += s_Delta;
            s_Frame++;
        }

        internal static void Reset()
        {
            s_Time = s_Unscaled = 0;
            s_Delta = s_UnscaledDelta = 0;
            s_Frame = 0;
            timeScale = 1f;
        }
    }
}
