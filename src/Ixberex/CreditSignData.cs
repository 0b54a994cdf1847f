using System;

namespace Ixberex
{
	public class CreditSignData : DataDirtyHandler
	{
		public string strFirstStartTime;
		public int signId;

		public CreditSignData()
		{
			if(string.IsNullOrEmpty(strFirstStartTime))
			{
				strFirstStartTime = DateTime.Now.ToLongDateString ();
			}
		}

        public int passDay = -1;

		public void OnLoadFinish()
		{			
			// After the seven days are signed the cycle restarts on a later day, with that day as
			// the new start date.
			if(signId >= 7 && !isGetDaily())
			{
				strFirstStartTime = DateTime.Now.ToLongDateString ();
				signId = 0;
			}
		}

		public int GetPassDay()
		{
			// The date is stored in the long-date form of the current culture, so a culture change
			// can make this parse fail.
			DateTime m_LastLoginTime = DateTime.Parse (strFirstStartTime);
			DateTime m_CurTime = DateTime.Now;
			TimeSpan m_TimeSub = m_CurTime - m_LastLoginTime;
			return m_TimeSub.Days;
		}

		public void DoSign()
		{
            signId++;
            // Records which day since the start the last sign-in happened on.
            passDay = GetPassDay();
			SetDataDirty ();
		}

		public bool isGetDaily()
		{
            // True when the player has already signed in today.
            return GetPassDay() == passDay;
        }
    }
}
