using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
	/// <summary>
	/// One native ad view row: the view id and its layout name.
	/// </summary>
	public class TDAdNativeView
	{
		private string m_Id;
		private string m_Layout;

		public void Reset()
		{

		}

		public string id
		{
			get { return m_Id; }
		}
		public string layout
		{
			get { return m_Layout; }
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
					case 1: // Layout
						m_Layout = dataR.ReadString();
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
			fileHeadIndex.Add("Layout", 1);

			return fileHeadIndex;
		}
	}
}
