/*
 * Keeps a UTC seconds clock anchored to a server timestamp and offers date and countdown
 * formatting helpers. PullUtcTime asks CoreDataMgr for the server time, and ResetTime stores it
 * along with Unity's unscaled time at that moment. SUtcTimeStamps then advances by the unscaled
 * seconds elapsed since then. Until a server time arrives, it falls back to the device's UTC
 * clock, and m_IsServerTime tells callers which case applies.
 */
using System;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
	public class HttpTime : TSingleton<HttpTime>
	{
		public long SUtcTimeStamps
		{
			get
			{
				// Zero means no server time has been stored, so the device clock is used instead.
				if (m_SUtcTimeStamps == 0)
				{
					return long.Parse (GetUtcSTimeStamp());
				}
				// Unscaled time keeps counting when timeScale is zero. For example, server 1000
				// received at unscaled 5.0 and read at 12.6 gives 1000 + round(7.6) = 1008.
				return m_SUtcTimeStamps + Mathf.RoundToInt (Time.unscaledTime - m_SUtcTimeAdd);
			}
		}

		private float m_CurAddTime = 40;
		private long m_SUtcTimeStamps;
		private float m_SUtcTimeAdd;

		public bool m_IsServerTime = false;

		public void PullUtcTime()
		{
			TSingleton<CoreDataMgr>.S.CommonTimeGet((time)=>
				{
					if(!string.IsNullOrEmpty(time)){
						ResetTime(time);
					}
				},3,1.2f);
		}

		public void ResetTime(string time)
		{
			if(!string.IsNullOrEmpty(time))
            {
                m_SUtcTimeStamps = long.Parse(time.Trim());
				// Anchors the elapsed-time offset to the moment this timestamp was received.
				m_SUtcTimeAdd = Time.unscaledTime;
				var printstring = "m_SUtcTimeStamps  = " + m_SUtcTimeStamps + "    localutc = " + GetUtcSTimeStamp();
				Log.w(string.Format("<color=black>{0}</color>",printstring));
				m_IsServerTime = true;
			}
		}

		//utc时间戳 以秒计
		public string TimeStamp()
		{
			return SUtcTimeStamps.ToString();
		}

		//以utc零点计时的时间
		public System.DateTime Utc2DateTime()
		{
			System.DateTime time = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
			time = time.AddSeconds(SUtcTimeStamps);
			return time; 
		}
		//以当地时间计时的时间
		public System.DateTime LocalDataTime()
		{
			var t = System.TimeZoneInfo.Local.GetUtcOffset(System.DateTime.Now);  //获取当前时区和UTC时间的差距。
			// The local zone's current UTC offset is added in seconds; a +8h zone adds 28800 to
			// the UTC DateTime.
			return Utc2DateTime().AddSeconds(t.TotalSeconds); //当前时区
		}

		public string FormatDateTime(System.DateTime time)
		{
			return string.Format("{0}-{1:D2}-{2:D2}",time.Year,time.Month,time.Day);
		}
		//以分秒的时间显示
		public string FormatTime(int seconds)
		{
			// Hours are discarded. For example, 3725 seconds gives minute 125 / 60 = 2 and second
			// 5, shown as "02:05".
			int minute = seconds % 3600 / 60;
			int second = seconds % 60;
			return string.Format("{0}:{1}",minute.ToString("D2"),second.ToString("D2"));
		}

		public void NewDay()
		{
			
		}

        /// <summary>
        /// 获取当前utc的毫秒时间戳
        /// </summary>
        /// <returns></returns>
        public string GetUtcMTimeStamp()
        {
            TimeSpan ts = DateTime.Now.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, 0);
            return Convert.ToInt64(ts.TotalMilliseconds).ToString();
        }
        /// <summary>
        /// 获取当前utc的时间戳
        /// </summary>
        /// <returns></returns>
        public string GetUtcSTimeStamp()
		{
            TimeSpan ts = DateTime.Now.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, 0);
            return Convert.ToInt64(ts.TotalSeconds).ToString();
        }

		public static string FormatTimeEx(long timestamp)
		{
			// For example, 90061 seconds gives 1 day, 1 hour, 1 minute and 1 second, shown as "01
			// : 01 : 01 : 01".
			long dayDiff = timestamp / (60 * 60 * 24);
			long hourDiff = (timestamp % (60 * 60 * 24)) / (60 * 60);
			long minDiff = (timestamp % (60 * 60)) / 60;
			long secDiff = timestamp % 60;
			return string.Format("{0} : {1} : {2} : {3}", dayDiff.ToString("00"), hourDiff.ToString("00"), minDiff.ToString("00"), secDiff.ToString("00"));
		}

		public static string FormatTimeEx2(long timestamp)
		{
			// Like FormatTimeEx but without days, which are dropped by the modulo. For example,
			// 90061 gives "01 : 01 : 01 ".
			long hourDiff = (timestamp % (60 * 60 * 24)) / (60 * 60);
			long minDiff = (timestamp % (60 * 60)) / 60;
			long secDiff = timestamp % 60;
			return string.Format("{0} : {1} : {2} ", hourDiff.ToString("00"), minDiff.ToString("00"), secDiff.ToString("00"));
		}

		public bool IsHasInternet()
		{
			// Only reports whether any network is reachable. It also shows a floating message when
			// none is.
			var ishasnet = Application.internetReachability != NetworkReachability.NotReachable;
			if(!ishasnet)
			{
				TSingleton<FloatMessage>.S.ShowMsg("网络出小差了～～～");
			}
			return ishasnet;
		}

		public bool IsServerTime()
		{
			// When no server time has arrived, this asks CreditServerMgr for it and warns the
			// user. It returns false until ResetTime succeeds.
			if(!m_IsServerTime)
			{
				TSingleton<CreditServerMgr>.S.GetServerTime();
				TSingleton<FloatMessage>.S.ShowMsg("网络出小差了～～～");
			}
			return m_IsServerTime;
		}

	}
}
