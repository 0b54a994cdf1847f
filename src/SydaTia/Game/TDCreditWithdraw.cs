using System.Collections.Generic;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
	/// <summary>
	/// One local withdraw option: Id is its place in the option list (from 0), Cash the amount (the
	/// request is draw_&lt;Cash&gt;) and NeedPt the points it costs.
	/// </summary>
	public class TDCreditWithdraw
	{
		private EInt m_Id = (EInt)0;
		private string m_Cash;
		private EInt m_NeedPt = (EInt)0;

		public void Reset()
		{

		}

		public int id
		{
			get { return m_Id; }
		}
		public string cash
		{
			get { return m_Cash; }
		}
		public int needPt
		{
			get { return m_NeedPt; }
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
					case 1: // Cash
						m_Cash = dataR.ReadString();
						break;
					case 2: // NeedPt
						m_NeedPt = (EInt)dataR.ReadInt();
						break;
				}
			} // while()
		} // void ReadRow()

		/// <summary>
		/// Codes must match the cases in ReadRow. The capacity of 3 equals the header count.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> fileHeadIndex = new Dictionary<string, int>(3);
			fileHeadIndex.Add("Id", 0);
			fileHeadIndex.Add("Cash", 1);
			fileHeadIndex.Add("NeedPt", 2);

			return fileHeadIndex;
		}
	}
}
