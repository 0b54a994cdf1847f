using System.Collections.Generic;
using SydaTia.Game;

namespace Ixberex
{
	/// <summary>
	/// Achievements are saved as the list; the map by achievement id is built from it in InitAll.
	/// </summary>
	public class CreditAchieveData : DataDirtyHandler
	{
		public List<CreditAchieveRecorder> lstAchievements = new List<CreditAchieveRecorder>();

		private Dictionary<int, CreditTaskRecorder> m_AchieveMap = new Dictionary<int, CreditTaskRecorder>();

		public Dictionary<int, CreditTaskRecorder> GetAchieveMap()
		{
			return m_AchieveMap;
		}

		public CreditTaskRecorder GetAchieveRecorder(int id)
		{
			CreditTaskRecorder recorder;
			m_AchieveMap.TryGetValue(id, out recorder);
			return recorder;
		}

		public void InitAll()
		{
			// One recorder per table row, in table order; saved progress is kept by id.
			List<CreditAchieveRecorder> recorders = new List<CreditAchieveRecorder>();
			m_AchieveMap.Clear();
			for(int i = 0; i < TDCreditAchievementTable.dataList.Count; i++)
			{
				TDCreditAchievement conf = TDCreditAchievementTable.dataList[i];
				CreditAchieveRecorder recorder = lstAchievements.Find(p => p.id == conf.id);
				if(recorder == null)
				{
					recorder = new CreditAchieveRecorder();
				}
				recorder.SetDirtyRecorder(m_Recorder);
				recorder.BindConf(conf);
				if(recorder.GetHandler() != null)
				{
					recorder.GetHandler().RegisterHandler(recorder);
				}
				recorders.Add(recorder);
				m_AchieveMap.Add(conf.id, recorder);
			}
			lstAchievements = recorders;
			SetDataDirty();
		}

		/// <summary>
		/// Every global mission the server has recorded is an achievement already claimed.
		/// </summary>
		public void UpdateNetData(List<CreditHttpPortData.Mission_Query.Record> records)
		{
			for(int i = 0; i < records.Count; i++)
			{
				TDCreditAchievement conf = TDCreditAchievementTable.GetAchievementConf(records[i].mission_id);
				if(conf == null)
				{
					continue;
				}
				CreditTaskRecorder recorder = GetAchieveRecorder(conf.id);
				if(!recorder.rewarded)
				{
					recorder.Complete();
					recorder.GetReward();
				}
			}
			TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditAchievementChecked);
			SetDataDirty();
		}
	}
}
