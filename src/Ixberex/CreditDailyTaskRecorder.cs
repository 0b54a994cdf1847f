/*
 * Binds a daily task record to its configuration row, taking the id, server id and goal from that
 * row. Its point value comes from the row until a value is set on the record.
 */
using UnityEngine;
using DG.Tweening;
using SydaTia.Game;

namespace Ixberex
{
	public class CreditDailyTaskRecorder : CreditTaskRecorder
	{
		private TDCreditTask m_Conf;

		public TDCreditTask GetConf ()
		{
			return m_Conf;
		}

		public override string GetDes ()
		{
			return m_Conf.title;
		}

		public override int GetPtNum ()
		{
			// A negative ptNum, such as the starting -1, falls back to the configured points.
			if(ptNum < 0)
			{
				return m_Conf.ptNum;
			}

			return ptNum;
		}

		public override CreditTaskType GetTaskType()
		{			
			return m_Conf.handler.GetStringEnum<CreditTaskType>();
		}

		public void BindConf(TDCreditTask conf)
		{			
			m_Conf = conf;	
			id = conf.id;
			portId = conf.serverId;
			goal = int.Parse (conf.questGoal);
			if(!completed)
			{
				// A handler is built only for tasks that are not yet completed. If no handler of
				// the named type is made, a plain CreditTaskHandler is used.
				m_Handler = CustomExtensions.CreateHandler<CreditTaskHandler> ("CreditTaskHandler_" + conf.handler) ?? new CreditTaskHandler ();
			}
			SetDataDirty ();
		}
	}
}
