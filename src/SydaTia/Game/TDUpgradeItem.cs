using System.Collections.Generic;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
	/// <summary>
	/// One piece level row. Price, PriceRecycle and Profit are big numbers kept as text for
	/// BigInteger; Profit is paid every GAS_DURATION seconds; ServerId is the mission submitted on
	/// first reaching the level.
	/// </summary>
	public class TDUpgradeItem
	{
		private EInt m_Id = (EInt)0;
		private EInt m_Level = (EInt)0;
		private string m_Name;
		private string m_Icon;
		private string m_SpineRes;
		private string m_Price;
		private string m_PriceRecycle;
		private string m_Profit;
		private EInt m_UnlockPrize = (EInt)0;
		private string m_ServerId;

		public void Reset()
		{

		}

		public int id
		{
			get { return m_Id; }
		}
		public int level
		{
			get { return m_Level; }
		}
		public string name
		{
			get { return m_Name; }
		}
		public string icon
		{
			get { return m_Icon; }
		}
		public string spineRes
		{
			get { return m_SpineRes; }
		}
		public string price
		{
			get { return m_Price; }
		}
		public string priceRecycle
		{
			get { return m_PriceRecycle; }
		}
		public string profit
		{
			get { return m_Profit; }
		}
		public int unlockPrize
		{
			get { return m_UnlockPrize; }
		}
		public string serverId
		{
			get { return m_ServerId; }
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
					case 1: // Level
						m_Level = (EInt)dataR.ReadInt();
						break;
					case 2: // Name
						m_Name = dataR.ReadString();
						break;
					case 3: // Icon
						m_Icon = dataR.ReadString();
						break;
					case 4: // SpineRes
						m_SpineRes = dataR.ReadString();
						break;
					case 5: // Price
						m_Price = dataR.ReadString();
						break;
					case 6: // PriceRecycle
						m_PriceRecycle = dataR.ReadString();
						break;
					case 7: // Profit
						m_Profit = dataR.ReadString();
						break;
					case 8: // UnlockPrize
						m_UnlockPrize = (EInt)dataR.ReadInt();
						break;
					case 9: // ServerId
						m_ServerId = dataR.ReadString();
						break;
				}
			} // while()
		} // void ReadRow()

		/// <summary>
		/// Codes must match the cases in ReadRow. The capacity of 10 equals the header count.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> fileHeadIndex = new Dictionary<string, int>(10);
			fileHeadIndex.Add("Id", 0);
			fileHeadIndex.Add("Level", 1);
			fileHeadIndex.Add("Name", 2);
			fileHeadIndex.Add("Icon", 3);
			fileHeadIndex.Add("SpineRes", 4);
			fileHeadIndex.Add("Price", 5);
			fileHeadIndex.Add("PriceRecycle", 6);
			fileHeadIndex.Add("Profit", 7);
			fileHeadIndex.Add("UnlockPrize", 8);
			fileHeadIndex.Add("ServerId", 9);

			return fileHeadIndex;
		}
	}
}
