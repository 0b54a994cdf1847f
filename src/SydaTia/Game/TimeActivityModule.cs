using System;
using System.Collections.Generic;

namespace SydaTia.Game
{
    /// <summary>
    /// The time (rocket) activity: it can be played once in each window of the day, the first
    /// half hour of every hour.
    /// </summary>
    public class TimeActivityModule : BaseModule
    {
        private const int DAY_SECONDS = 24 * 60 * 60;
        private const int WINDOW_INTERVAL = 60 * 60;
        private const int WINDOW_DURATION = 30 * 60;

        private List<TimeControl> m_LstControl = new List<TimeControl>();
        private TimeControl m_CurrentControl;
        private float m_RemainTime;

        public void Init()
        {
            TimeActivityUIDataModule.RegisterAllPanel();
            for (int start = 0; start < DAY_SECONDS; start += WINDOW_INTERVAL)
            {
                m_LstControl.Add(new TimeControl(start, start + WINDOW_DURATION));
            }
            Tick();
        }

        /// <summary>
        /// Finds the window of now and the seconds left until the next window starts.
        /// </summary>
        public override void Tick()
        {
            DateTime now = DateTime.Now;
            double second = now.TimeOfDay.TotalSeconds;
            m_CurrentControl = null;
            TimeControl next = null;
            for (int i = 0; i < m_LstControl.Count; i++)
            {
                if (m_LstControl[i].IsBetween(now))
                {
                    m_CurrentControl = m_LstControl[i];
                }
                if (next == null && m_LstControl[i].startSecond > second)
                {
                    next = m_LstControl[i];
                }
            }
            // After the last window of the day the next one is the first of tomorrow.
            int nextStart = next != null ? next.startSecond : m_LstControl[0].startSecond + DAY_SECONDS;
            m_RemainTime = (float)(nextStart - second);
        }

        /// <summary>
        /// The window of now, or null between windows.
        /// </summary>
        public TimeControl GetCurrentTimeControl()
        {
            return m_CurrentControl;
        }

        public bool IsBetweenTimeControl()
        {
            return m_CurrentControl != null;
        }

        /// <summary>
        /// Seconds until the next window starts.
        /// </summary>
        public float GetRemainTime()
        {
            return m_RemainTime;
        }

        /// <summary>
        /// Whether the rocket has already flown in this window today.
        /// </summary>
        public bool IsGetInCurrentTime(TimeControl control)
        {
            DateTime last = ActivityDataMgr.GetTimeActivityData().GetLastUpTime();
            return last.Date == DateTime.Now.Date && control.IsBetween(last);
        }
    }
}
