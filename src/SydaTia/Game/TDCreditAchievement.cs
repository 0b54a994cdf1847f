using System.Collections.Generic;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
	/// <summary>
	/// One achievement row: ServerId is its global mission, Handler the CreditTaskType that counts it,
	/// QuestGoal the count to reach and PtNum the points it shows.
	/// </summary>
	public class TDCreditAchievement
	{
		private EInt m_Id = (EInt)0;
		private string m_ServerId;
		private string m_Title;
		private string m_Handler;
		private string m_QuestGoal;
		private EInt m_PtNum = (EInt)0;

		public void Reset()
		{

		}

		public int id
		{
			get { return m_Id; }
		}
		public string serverId
		{
			get { return m_ServerId; }
		}
		public string title
		{
			get { return m_Title; }
		}
		public string handler
		{
			get { return m_Handler; }
		}
		public string questGoal
		{
			get { return m_QuestGoal; }
		}
		public int ptNum
		{
			get { return m_PtNum; }
		}

		public void ReadRow(DataStreamReader dataR, int[] filedIndex)
		{
			int index = 0;
			while (true)
			{
				index = dataR.MoreFieldOnRow();
				if( index == -1 )
				{
					break;
				}

				switch (filedIndex[index])
				{
					case 0: // Id
						m_Id = (EInt)dataR.ReadInt();
						break;
					case 1: // ServerId
						m_ServerId = dataR.ReadString();
						break;
					case 2: // Title
						m_Title = dataR.ReadString();
						break;
					case 3: // Handler
						m_Handler = dataR.ReadString();
						break;
					case 4: // QuestGoal
						m_QuestGoal = dataR.ReadString();
						break;
					case 5: // PtNum
						m_PtNum = (EInt)dataR.ReadInt();
						break;
				}
			} // while()
		} // void ReadRow()

		/// <summary>
		/// Codes must match the cases in ReadRow. The capacity of 6 equals the header count.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> fileHeadIndex = new Dictionary<string, int>(6);
			fileHeadIndex.Add("Id", 0);
			fileHeadIndex.Add("ServerId", 1);
			fileHeadIndex.Add("Title", 2);
			fileHeadIndex.Add("Handler", 3);
			fileHeadIndex.Add("QuestGoal", 4);
			fileHeadIndex.Add("PtNum", 5);

			return fileHeadIndex;
		}
	}
}
