/*
 * Holds the withdrawal options and today's points-per-cash ratio. The options are first built from
 * the withdrawal config table and kept across loads. They are replaced in full when the server
 * sends its records, which also sends the withdraw-info-fetched event.
 */
using System.Collections.Generic;


namespace Ixberex
{
	public class CreditWithdrawData : DataDirtyHandler
	{
		public bool hasWithdraw;
		public int todayRatio = 10000;
        public List<CreditWithdrawItemData> lstItems;

		public void InitAll()
		{
            // A saved list is kept and only reattached to the recorder; the config table is read
            // only when no list was loaded.
            if (lstItems == null)
            {
                lstItems = new List<CreditWithdrawItemData>();
                for (int i = 0; i < SydaTia.Game.TDCreditWithdrawTable.dataList.Count; i++)
                {
                    SydaTia.Game.TDCreditWithdraw conf = SydaTia.Game.TDCreditWithdrawTable.dataList[i];
                    CreditWithdrawItemData data = new CreditWithdrawItemData();
                    data.SetDirtyRecorder(m_Recorder);
                    data.cash = double.Parse(conf.cash);
                    data.needPt = conf.needPt;
                    data.SetDataDirty();
                    lstItems.Add(data);
                }
            }
            else
            {
                lstItems.ForEach(p => p.SetDirtyRecorder(m_Recorder));
            }

			SetDataDirty ();
		}
        
		public void UpdateNetData(int ratio, List<CreditHttpPortData.Get_Withdraw_Info.MissionRecord> records)
		{
            todayRatio = ratio;
            // The old options are dropped first, so only the server's records remain.
            lstItems.Clear();
            for(int i=0; i<records.Count; i++)
            {
                CreditWithdrawItemData data = new CreditWithdrawItemData();
                data.SetDirtyRecorder(m_Recorder);
                data.cash = records[i].amount;
                data.text = records[i].text;
                data.desc = records[i].description;
                // Points needed are the ratio times the cash amount, truncated: ratio 10000 and
                // amount 0.5 need 5000.
                data.needPt = (int)(ratio * records[i].amount);
                data.missionId = records[i].id;
                data.limit = records[i].limit;
                data.SetDataDirty();
                lstItems.Add(data);
            }
        
			TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditWithdrawInfoFetched);
			SetDataDirty ();
		}
	}
}
