using System;

namespace SydaTia.Game
{
    /// <summary>
    /// A window of the day in which the time activity can be played, from the start second
    /// (included) to the end second (excluded), counted from midnight.
    /// </summary>
    public class TimeControl
    {
        private int m_StartSecond;
        private int m_EndSecond;

        public TimeControl(int startSecond, int endSecond)
        {
            m_StartSecond = startSecond;
            m_EndSecond = endSecond;
        }

        public int startSecond
        {
            get { return m_StartSecond; }
        }

        public bool IsBetween(DateTime time)
        {
            int second = (int)time.TimeOfDay.TotalSeconds;
            return second >= m_StartSecond && second < m_EndSecond;
        }
    }
}
