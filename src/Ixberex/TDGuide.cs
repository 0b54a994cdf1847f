using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
	/// <summary>
	/// One guide row: the guide id and the trigger class name(s) with their params that start it.
	/// </summary>
	public class TDGuide
	{
		private EInt m_Id = (EInt)0;
		private string m_Trigger;
		private string m_TriggerParam;

		public void Reset()
		{

		}

		public int id
		{
			get { return m_Id; }
		}
		public string trigger
		{
			get { return m_Trigger; }
		}
		public string triggerParam
		{
			get { return m_TriggerParam; }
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
					case 1: // Trigger
						m_Trigger = dataR.ReadString();
						break;
					case 2: // TriggerParam
						m_TriggerParam = dataR.ReadString();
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
			fileHeadIndex.Add("Trigger", 1);
			fileHeadIndex.Add("TriggerParam", 2);

			return fileHeadIndex;
		}
	}
}
