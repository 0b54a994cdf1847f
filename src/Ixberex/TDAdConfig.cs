using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
	/// <summary>
	/// One ad setting row: a setting key and its value.
	/// </summary>
	public class TDAdConfig
	{
		private string m_Key;
		private string m_Value;

		public void Reset()
		{

		}

		public string key
		{
			get { return m_Key; }
		}
		public string value
		{
			get { return m_Value; }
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
					case 0: // Key
						m_Key = dataR.ReadString();
						break;
					case 1: // Value
						m_Value = dataR.ReadString();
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
			fileHeadIndex.Add("Key", 0);
			fileHeadIndex.Add("Value", 1);

			return fileHeadIndex;
		}
	}
}
