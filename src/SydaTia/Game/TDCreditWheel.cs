using System.Collections.Generic;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
	/// <summary>
	/// One credit wheel slice: the coins it gives (0 for a losing slice), its weight and the
	/// CreditWheelHandler type that pays it.
	/// </summary>
	public class TDCreditWheel
	{
		private EInt m_Id = (EInt)0;
		private EInt m_Amount = (EInt)0;
		private EInt m_Weight = (EInt)0;
		private string m_HandlerName;

		public void Reset()
		{

		}

		public int id
		{
			get { return m_Id; }
		}
		public int amount
		{
			get { return m_Amount; }
		}
		public int weight
		{
			get { return m_Weight; }
		}
		public string handlerName
		{
			get { return m_HandlerName; }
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
					case 1: // Amount
						m_Amount = (EInt)dataR.ReadInt();
						break;
					case 2: // Weight
						m_Weight = (EInt)dataR.ReadInt();
						break;
					case 3: // HandlerName
						m_HandlerName = dataR.ReadString();
						break;
				}
			} // while()
		} // void ReadRow()

		/// <summary>
		/// Codes must match the cases in ReadRow. The capacity of 4 equals the header count.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> fileHeadIndex = new Dictionary<string, int>(4);
			fileHeadIndex.Add("Id", 0);
			fileHeadIndex.Add("Amount", 1);
			fileHeadIndex.Add("Weight", 2);
			fileHeadIndex.Add("HandlerName", 3);

			return fileHeadIndex;
		}
	}
}
