/*
 * Holds one part-time activity row of fourteen fields. Four are integers (id, time, reward and
 * rewardType) and ten are strings, among them a task id, an icon name, three state names and three
 * more name strings. ReadRow fills them from the current DataStreamReader row, using a column map
 * the reader derives from GetFieldHeadIndex, so the data may order its columns freely.
 */
using System.Collections.Generic;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
	public class TDPartTimeActivity
	{
		/// <summary>
		/// Integer fields start at zero and strings at null, so a column absent from the data
		/// leaves that starting value in place.
		/// </summary>
		private EInt m_Id = (EInt)0;
		private string m_Name;
		private EInt m_Time = (EInt)0;
		private string m_Desc;
		private EInt m_Reward = (EInt)0;
		private EInt m_RewardType = (EInt)0;
		/// <summary>
		/// TaskID is read with ReadString and kept as text, not converted to a number.
		/// </summary>
		private string m_TaskID;
		private string m_IconName;
		private string m_StateName1;
		private string m_StateName2;
		private string m_StateName3;
		private string m_NameBg;
		private string m_NameQian;
		private string m_NameHou;

		public void Reset()
		{

		}

		public int id
		{
			get { return m_Id; }
		}
		public string name
		{
			get { return m_Name; }
		}
		public int time
		{
			get { return m_Time; }
		}
		public string desc
		{
			get { return m_Desc; }
		}
		public int reward
		{
			get { return m_Reward; }
		}
		public int rewardType
		{
			get { return m_RewardType; }
		}
		public string taskID
		{
			get { return m_TaskID; }
		}
		public string iconName
		{
			get { return m_IconName; }
		}
		public string stateName1
		{
			get { return m_StateName1; }
		}
		public string stateName2
		{
			get { return m_StateName2; }
		}
		public string stateName3
		{
			get { return m_StateName3; }
		}
		public string nameBg
		{
			get { return m_NameBg; }
		}
		public string nameQian
		{
			get { return m_NameQian; }
		}
		public string nameHou
		{
			get { return m_NameHou; }
		}

		/// <summary>
		/// Loops until MoreFieldOnRow returns -1, which marks the end of the row. filedIndex
		/// converts each returned position to a field number from 0 to 13, and that number selects
		/// the member. For example, if filedIndex maps a position to 3, the Desc string is read.
		/// </summary>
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
					case 1: // Name
						m_Name = dataR.ReadString();
						break;                    
					case 2: // Time
						m_Time = (EInt)dataR.ReadInt();
						break;                    
					case 3: // Desc
						m_Desc = dataR.ReadString();
						break;                    
					case 4: // Reward
						m_Reward = (EInt)dataR.ReadInt();
						break;                    
					case 5: // RewardType
						m_RewardType = (EInt)dataR.ReadInt();
						break;                    
					case 6: // TaskID
						m_TaskID = dataR.ReadString();
						break;                    
					case 7: // IconName
						m_IconName = dataR.ReadString();
						break;                    
					case 8: // StateName1
						m_StateName1 = dataR.ReadString();
						break;                    
					case 9: // StateName2
						m_StateName2 = dataR.ReadString();
						break;                    
					case 10: // StateName3
						m_StateName3 = dataR.ReadString();
						break;                    
					case 11: // NameBg
						m_NameBg = dataR.ReadString();
						break;                    
					case 12: // NameQian
						m_NameQian = dataR.ReadString();
						break;                    
					case 13: // NameHou
						m_NameHou = dataR.ReadString();
						break;                    
				}
			} // while()
		} // void ReadRow()

		/// <summary>
		/// The fourteen numbers here must match the ReadRow case labels one for one. Adding a
		/// column needs a field, a getter, a case and an entry here.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> fileHeadIndex = new Dictionary<string, int>(14);
			fileHeadIndex.Add("Id", 0);
			fileHeadIndex.Add("Name", 1);
			fileHeadIndex.Add("Time", 2);
			fileHeadIndex.Add("Desc", 3);
			fileHeadIndex.Add("Reward", 4);
			fileHeadIndex.Add("RewardType", 5);
			fileHeadIndex.Add("TaskID", 6);
			fileHeadIndex.Add("IconName", 7);
			fileHeadIndex.Add("StateName1", 8);
			fileHeadIndex.Add("StateName2", 9);
			fileHeadIndex.Add("StateName3", 10);
			fileHeadIndex.Add("NameBg", 11);
			fileHeadIndex.Add("NameQian", 12);
			fileHeadIndex.Add("NameHou", 13);

			return fileHeadIndex;
		}
	}
}
