/*
 * Holds one row of the free-upgrade table as three integers, filled by ReadRow from a
 * DataStreamReader row through a column map built from GetFieldHeadIndex.
 */
using System.Collections.Generic;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
	public class TDFreeUpgrade
	{
		private EInt m_Minus_level = (EInt)0;
		private EInt m_Added_level = (EInt)0;
		private EInt m_Rate = (EInt)0;

		public void Reset()
		{

		}

		public int minus_level
		{
			get { return m_Minus_level; }
		}
		public int added_level
		{
			get { return m_Added_level; }
		}
		public int rate
		{
			get { return m_Rate; }
		}

		/// <summary>
		/// Loops until MoreFieldOnRow returns -1. filedIndex turns each returned position into the
		/// field number that picks the member to read.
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
					case 0: // Minus_level
						m_Minus_level = (EInt)dataR.ReadInt();
						break;                    
					case 1: // Added_level
						m_Added_level = (EInt)dataR.ReadInt();
						break;                    
					case 2: // Rate
						m_Rate = (EInt)dataR.ReadInt();
						break;                    
				}
			} // while()
		} // void ReadRow()

		/// <summary>
		/// These numbers must stay in step with the case labels in ReadRow.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> fileHeadIndex = new Dictionary<string, int>(3);
			fileHeadIndex.Add("Minus_level", 0);
			fileHeadIndex.Add("Added_level", 1);
			fileHeadIndex.Add("Rate", 2);

			return fileHeadIndex;
		}
	}
}
