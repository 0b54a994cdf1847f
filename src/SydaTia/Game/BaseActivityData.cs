using System;
using System.Globalization;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// Saved data of an activity that runs from startTime to endTime, both days given as
    /// "year-month-day" (2019-12-10 or 2026-1-1), the end day included. The daily data is reset
    /// on the first check of each new day.
    /// </summary>
    public abstract class BaseActivityData : IDataClass
    {
        private const string DATE_FORMAT = "yyyy-M-d";

        public string startTime;
        public string endTime;
        /// <summary>
        /// The day the daily data belongs to, in DATE_FORMAT.
        /// </summary>
        public string dailyTime;

        private DateTime m_StartDate;
        private DateTime m_EndDate;

        /// <summary>
        /// Reads the activity days from startTime and endTime; must run again whenever they change.
        /// A date that does not parse reads as DateTime.MinValue.
        /// </summary>
        public void CheckTime()
        {
            DateTime.TryParseExact(startTime, DATE_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out m_StartDate);
            DateTime.TryParseExact(endTime, DATE_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out m_EndDate);

            string today = DateTime.Now.ToString(DATE_FORMAT, CultureInfo.InvariantCulture);
            if (dailyTime != today)
            {
                dailyTime = today;
                ResetDailyData();
                SetDataDirty();
            }
        }

        /// <summary>
        /// Days since the first day: 0 on the first day.
        /// </summary>
        public int GetPassDay()
        {
            return (DateTime.Now.Date - m_StartDate).Days;
        }

        /// <summary>
        /// Days left until the last day: 0 on the last day, negative once the activity is over.
        /// </summary>
        public int GetRemainDay()
        {
            return (m_EndDate - DateTime.Now.Date).Days;
        }

        public string GetEndTime()
        {
            return m_EndDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        public bool IsDuring()
        {
            DateTime today = DateTime.Now.Date;
            return today >= m_StartDate && today <= m_EndDate;
        }

        public virtual void ResetActivityData()
        {
        }

        public virtual void ResetDailyData()
        {
        }
    }
}
