/*
 * One withdrawal option: cash amount, points needed, limit, texts and mission id.
 */
namespace Ixberex
{
	public class CreditWithdrawItemData : DataDirtyHandler
	{
		public double cash;
		public int needPt;
        public int limit = -1;
        public string text;
        public string desc;
        public string missionId;
	}
}
