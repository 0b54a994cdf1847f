/*
 * Starts server time sync at init, and counts pending login data pulls.
 */
using LitJson;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
	public class HttpRequest : TSingleton<HttpRequest>
	{
		public void InitDataPull()
		{
			TSingleton<HttpTime>.S.PullUtcTime();
		}

        private int PullDataSum;

		public void LoginDataPull()
		{
			// Each pull adds one to the counter and DataPullEnd subtracts one, so the counter
			// returns to zero once every pull has ended.
			PullDataSum = 0;
			PullAccountInfo();
		}

		public void DataPullEnd()
		{
            PullDataSum--;
        }

		private void PullAccountInfo()
		{
			PullDataSum++;

            DataPullEnd();
		}
	}
}
