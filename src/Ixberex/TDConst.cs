using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
	/// <summary>
	/// One const row: a const name (the name of a ConstType value) and its text value.
	/// </summary>
	public class TDConst
	{
		private EInt m_Id = (EInt)0;
		private string m_Key;
		private string m_Value;

		public void Reset()
		{

		}

		public int id
		{
			get { return m_Id; }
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
					case 0: // Id
						m_Id = (EInt)dataR.ReadInt();
						break;
					case 1: // Key
						m_Key = dataR.ReadString();
						break;
					case 2: // Value
						m_Value = dataR.ReadString();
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
			fileHeadIndex.Add("Key", 1);
			fileHeadIndex.Add("Value", 2);

			return fileHeadIndex;
		}
	}
}
