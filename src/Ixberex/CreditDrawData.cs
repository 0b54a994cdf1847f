using System.Collections.Generic;

namespace Ixberex
{
	/// <summary>
	/// The draws left today (reset each day to DAILY_DRAW_LIMIT) and, one entry a win, the ids of
	/// the won prizes whose rule limits how often they can be won.
	/// </summary>
	public class CreditDrawData : DataDirtyHandler
	{
		public int dailyCount;
		public List<int> limitedWins = new List<int>();

		public int GetWinCount(int id)
		{
			return limitedWins.FindAll(x => x == id).Count;
		}

		public void DoDraw(int id, bool limited)
		{
			dailyCount--;
			if (limited)
			{
				limitedWins.Add(id);
			}
			SetDataDirty();
		}
	}
}
