/*
 * Holds one row of the purchase table, read by ReadRow through the header codes that
 * GetFieldHeadIndex defines; TDPurchaseTable builds one of these per row.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
	/// <summary>
	/// One purchase row: the product id, its name and its price.
	/// </summary>
	public class TDPurchase
	{
		private string m_Id;
		private string m_Name;
		/// <summary>
		/// Price stays 0 and the two strings stay null when their column is missing from the file.
		/// </summary>
		private EFloat m_Price = (EFloat)0f;

		public void Reset()
		{

		}

		public string id
		{
			get { return m_Id; }
		}
		public string name
		{
			get { return m_Name; }
		}
		public float price
		{
			get { return m_Price; }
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

				// These codes must match GetFieldHeadIndex; a code with no case here makes no read
				// call.
				switch (filedIndex[index])
				{
					case 0: // Id
						m_Id = dataR.ReadString();
						break;
					case 1: // Name
						m_Name = dataR.ReadString();
						break;
					case 2: // Price
						m_Price = (EFloat)dataR.ReadFloat();
						break;
				}
			} // while()
		} // void ReadRow()

		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> fileHeadIndex = new Dictionary<string, int>(3);
			fileHeadIndex.Add("Id", 0);
			fileHeadIndex.Add("Name", 1);
			fileHeadIndex.Add("Price", 2);

			return fileHeadIndex;
		}
	}
}
