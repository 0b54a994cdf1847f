using System;
using System.Collections.Generic;
using SydaTia.Game;

namespace Ixberex
{
	/// <summary>
	/// The daily tasks and the jackpot entry. Tasks are saved as the list; the map by task id is
	/// built from it in InitAll.
	/// </summary>
	public class CreditDailyTaskData : DataDirtyHandler
	{
		public List<CreditDailyTaskRecorder> lstTasks = new List<CreditDailyTaskRecorder>();
		/// <summary>
		/// Joined today's jackpot; cleared by the daily reset.
		/// </summary>
		public bool isJoined;
		/// <summary>
		/// Waiting for the prize of the jackpot joined on attendDate; kept across days until paid.
		/// </summary>
		public bool isAttender;
		public string attendDate = "";
		public int attenderNum;

		private Dictionary<int, CreditTaskRecorder> m_DailyMap = new Dictionary<int, CreditTaskRecorder>();

		public Dictionary<int, CreditTaskRecorder> GetDailyMap()
		{
			return m_DailyMap;
		}

		public void InitAll()
		{
			// One recorder per table row, in table order; saved progress is kept by id.
			List<CreditDailyTaskRecorder> recorders = new List<CreditDailyTaskRecorder>();
			m_DailyMap.Clear();
			for(int i = 0; i < TDCreditTaskTable.dataList.Count; i++)
			{
				TDCreditTask conf = TDCreditTaskTable.dataList[i];
				CreditDailyTaskRecorder recorder = lstTasks.Find(p => p.id == conf.id);
				if(recorder == null)
				{
					recorder = new CreditDailyTaskRecorder();
				}
				recorder.SetDirtyRecorder(m_Recorder);
				recorder.BindConf(conf);
				recorders.Add(recorder);
				m_DailyMap.Add(conf.id, recorder);
			}
			lstTasks = recorders;
			SetDataDirty();
		}

		/// <summary>
		/// Starts counting the tasks.
		/// </summary>
		public void RegisterHandlers()
		{
			for(int i = 0; i < lstTasks.Count; i++)
			{
				if(lstTasks[i].GetHandler() != null)
				{
					lstTasks[i].GetHandler().RegisterHandler(lstTasks[i]);
				}
			}
		}

		/// <summary>
		/// Starts counting the tasks and joins today's jackpot.
		/// </summary>
		public void StartTasks()
		{
			RegisterHandlers();
			isJoined = true;
			// A prize still unpaid keeps the day it was joined on.
			if(!isAttender)
			{
				isAttender = true;
				attendDate = GetToday();
			}
			SetDataDirty();
		}

		public void ResetTask()
		{
			for(int i = 0; i < lstTasks.Count; i++)
			{
				CreditDailyTaskRecorder recorder = lstTasks[i];
				if(recorder.GetHandler() != null)
				{
					recorder.GetHandler().UnRegisterHandler();
				}
				recorder.ResetData();
				// Binding again gives the task, now unfinished, a new handler for RegisterHandlers.
				recorder.BindConf(recorder.GetConf());
			}
			isJoined = false;
			attenderNum = 0;
			SetDataDirty();
		}

		public bool AttendOverDay()
		{
			return string.CompareOrdinal(GetToday(), attendDate) > 0;
		}

		public void ResetAttend()
		{
			isAttender = false;
			SetDataDirty();
		}

		/// <summary>
		/// The shown number of participants only grows during the day.
		/// </summary>
		public void SetMaxAttenderNum(int count)
		{
			if(count > attenderNum)
			{
				attenderNum = count;
				SetDataDirty();
			}
		}

		private static string GetToday()
		{
			return DateTime.Today.ToString("yyyyMMdd");
		}
	}
}
