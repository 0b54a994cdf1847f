/*
 * An achievement recorder that takes its text, default points, task type, ids and goal from the
 * TDCreditAchievement row bound to it.
 */
using SydaTia.Game;

namespace Ixberex
{
	public class CreditAchieveRecorder : CreditTaskRecorder
	{
		private TDCreditAchievement m_Conf;

		public override string GetDes ()
		{
			// m_Conf is null until BindConf, so these getters need the recorder bound first.
			return m_Conf.title;
		}

		public override int GetPtNum ()
		{
			// A negative ptNum means the server bonus has not arrived yet.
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

		public void BindConf(TDCreditAchievement conf)
		{
			m_Conf = conf;
			id = conf.id;
			portId = conf.serverId;
			// int.Parse throws when questGoal is not a whole number.
			goal = int.Parse (conf.questGoal);
			// A completed achievement is given no new handler here.
			if(!completed)
			{
				m_Handler = new CreditTaskHandler ();
			}
			SetDataDirty ();
		}
	}
}
