namespace Ixberex
{
    /// <summary>
    /// Random numbers from one generator; setting seed starts it again from that seed.
    /// </summary>
    public static class RandomHelper
    {
        static int m_Seed;
        static System.Random m_Random = new System.Random();

        public static int seed
        {
            get { return m_Seed; }
            set
            {
                m_Seed = value;
                m_Random = new System.Random(value);
            }
        }

        /// <summary>
        /// min included, max excluded: Range(7, 9) gives 7 or 8.
        /// </summary>
        public static int Range(int min, int max)
        {
            return m_Random.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (float)m_Random.NextDouble() * (max - min);
        }
    }
}
