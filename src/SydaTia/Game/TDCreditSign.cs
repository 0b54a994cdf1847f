using System.Collections.Generic;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
	/// <summary>
	/// One sign-in day row (Id 1 to 7) with the most coins that day can give.
	/// </summary>
	public class TDCreditSign
	{
		private EInt m_Id = (EInt)0;
		private EInt m_CoinsCount = (EInt)0;

		public void Reset()
		{

		}

		public int id
		{
			get { return m_Id; }
		}
		public int coinsCount
		{
			get { return m_CoinsCount; }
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
					case 1: // CoinsCount
						m_CoinsCount = (EInt)dataR.ReadInt();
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
			fileHeadIndex.Add("CoinsCount", 1);

			return fileHeadIndex;
		}
	}
}
