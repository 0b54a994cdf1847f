using System;
using System.Globalization;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// Saved time (rocket) activity state: the flights of today and the time of the last one. The
    /// activity runs every day, so it has no start and end days.
    /// </summary>
    public class TimeActivityData : BaseActivityData
    {
        private const string TIME_FORMAT = "yyyy-MM-dd HH:mm:ss";

        /// <summary>
        /// Flights today; the second and the fourth ask the server for the period_coin rewards.
        /// </summary>
        public int count;
        /// <summary>
        /// Local time of the last flight in TIME_FORMAT, empty before the first.
        /// </summary>
        public string lastUpTime = "";

        public TimeActivityData()
        {
            SetDirtyRecorder(ActivityDataMgr.dataDirtyRecorder);
        }

        public override void OnDataLoadFinish()
        {
            CheckTime();
        }

        public override void ResetDailyData()
        {
            count = 0;
            SetDataDirty();
        }

        public void AddCount()
        {
            count++;
            lastUpTime = DateTime.Now.ToString(TIME_FORMAT, CultureInfo.InvariantCulture);
            SetDataDirty();
        }

        /// <summary>
        /// DateTime.MinValue before the first flight.
        /// </summary>
        public DateTime GetLastUpTime()
        {
            DateTime time;
            DateTime.TryParseExact(lastUpTime, TIME_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out time);
            return time;
        }
    }
}
