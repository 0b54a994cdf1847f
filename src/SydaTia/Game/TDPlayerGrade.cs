/*
 * Holds one player-grade row: an integer id, a grade name, the experience requirement kept as a
 * string, an integer diamond time and a float diamond rate. ReadRow fills them from a
 * DataStreamReader row through the column map derived from GetFieldHeadIndex.
 */
using System.Collections.Generic;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
	public class TDPlayerGrade
	{
		private EInt m_Id = (EInt)0;
		private string m_GradeName;
		/// <summary>
		/// NeedExp is read with ReadString, so callers get text and must convert it themselves
		/// before comparing it with a number.
		/// </summary>
		private string m_NeedExp;
		private EInt m_DiamondTime = (EInt)0;
		/// <summary>
		/// This is the only float field in the row, and it is read with ReadFloat rather than
		/// ReadInt.
		/// </summary>
		private EFloat m_DiamondRate = (EFloat)0f;

		public void Reset()
		{

		}

		public int id
		{
			get { return m_Id; }
		}
		public string gradeName
		{
			get { return m_GradeName; }
		}
		public string needExp
		{
			get { return m_NeedExp; }
		}
		public int diamondTime
		{
			get { return m_DiamondTime; }
		}
		public float diamondRate
		{
			get { return m_DiamondRate; }
		}

		/// <summary>
		/// Reads until MoreFieldOnRow returns -1, routing each position through filedIndex to field
		/// 0 to 4.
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
					case 1: // GradeName
						m_GradeName = dataR.ReadString();
						break;                    
					case 2: // NeedExp
						m_NeedExp = dataR.ReadString();
						break;                    
					case 3: // DiamondTime
						m_DiamondTime = (EInt)dataR.ReadInt();
						break;                    
					case 4: // DiamondRate
						m_DiamondRate = (EFloat)dataR.ReadFloat();
						break;                    
				}
			} // while()
		} // void ReadRow()

		/// <summary>
		/// Keep these numbers in step with the ReadRow case labels.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> fileHeadIndex = new Dictionary<string, int>(5);
			fileHeadIndex.Add("Id", 0);
			fileHeadIndex.Add("GradeName", 1);
			fileHeadIndex.Add("NeedExp", 2);
			fileHeadIndex.Add("DiamondTime", 3);
			fileHeadIndex.Add("DiamondRate", 4);

			return fileHeadIndex;
		}
	}
}
