using System;
using System.Globalization;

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
				strFirstStartTime = DateTime.Now.ToString ("D", CultureInfo.InvariantCulture);
			}
		}

        public int passDay = -1;

		public void OnLoadFinish()
		{			
			// After the seven days are signed the cycle restarts on a later day, with that day as
			// the new start date.
			if(signId >= 7 && !isGetDaily())
			{
				strFirstStartTime = DateTime.Now.ToString ("D", CultureInfo.InvariantCulture);
				signId = 0;
				passDay = -1;
			}
		}

		public int GetPassDay()
		{
			// The date is stored in the invariant long-date form, so a culture change does not break
			// this parse; a date saved earlier in the current culture's form is read in that form.
			DateTime startTime;
			if (!DateTime.TryParse (strFirstStartTime, CultureInfo.InvariantCulture, DateTimeStyles.None, out startTime))
			{
				startTime = DateTime.Parse (strFirstStartTime);
			}
			DateTime curTime = DateTime.Now;
			TimeSpan elapsed = curTime - startTime;
			return elapsed.Days;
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
