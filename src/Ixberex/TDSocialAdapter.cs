using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
	/// <summary>
	/// One social platform row: the platform name and its app id.
	/// </summary>
	public class TDSocialAdapter
	{
		private string m_Id;
		private string m_AppId;

		public void Reset()
		{

		}

		public string id
		{
			get { return m_Id; }
		}
		public string appId
		{
			get { return m_AppId; }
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
					case 1: // AppId
						m_AppId = dataR.ReadString();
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
			fileHeadIndex.Add("AppId", 1);

			return fileHeadIndex;
		}
	}
}
