// Stand-in of the Unity engine's Random (int Range excludes max, float Range includes it).
namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_Rng = new System.Random();

        public static void InitState(int seed) { s_Rng = new System.Random(seed); }
        public static float value => (float)s_Rng.NextDouble();
        public static int Range(int min, int max) => min >= max ? min : s_Rng.Next(min, max);
        public static float Range(float min, float max) => min + (max - min) * (float)(s_Rng.Next(0, 16777217) / 16777216.0);
    }
}
