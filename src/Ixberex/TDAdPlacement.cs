using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
	/// <summary>
	/// One ad placement row: the placement id the code passes, the ad type and the ad unit id.
	/// </summary>
	public class TDAdPlacement
	{
		private string m_Id;
		private string m_AdType;
		private string m_UnitId;

		public void Reset()
		{

		}

		public string id
		{
			get { return m_Id; }
		}
		public string adType
		{
			get { return m_AdType; }
		}
		public string unitId
		{
			get { return m_UnitId; }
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
						m_Id = dataR.ReadString();
						break;
					case 1: // AdType
						m_AdType = dataR.ReadString();
						break;
					case 2: // UnitId
						m_UnitId = dataR.ReadString();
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
			fileHeadIndex.Add("AdType", 1);
			fileHeadIndex.Add("UnitId", 2);

			return fileHeadIndex;
		}
	}
}
