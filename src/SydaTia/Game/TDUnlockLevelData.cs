using System.Collections.Generic;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
	/// <summary>
	/// One unlock row, keyed by the player's highest level: Level_Buy_Cash is the highest piece level
	/// that can be bought with gas.
	/// </summary>
	public class TDUnlockLevelData
	{
		private EInt m_Id = (EInt)0;
		private EInt m_Level_Buy_Cash = (EInt)0;

		public void Reset()
		{

		}

		public int id
		{
			get { return m_Id; }
		}
		public int level_Buy_Cash
		{
			get { return m_Level_Buy_Cash; }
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
					case 1: // Level_Buy_Cash
						m_Level_Buy_Cash = (EInt)dataR.ReadInt();
						break;
				}
			} // while()
		} // void ReadRow()

		/// <summary>
		/// Codes must match the cases in ReadRow. The capacity of 2 equals the header count.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> fileHeadIndex = new Dictionary<string, int>(2);
			fileHeadIndex.Add("Id", 0);
			fileHeadIndex.Add("Level_Buy_Cash", 1);

			return fileHeadIndex;
		}
	}
}
