/*
 * Holds one notification row with an integer id, a title and a message, filled by ReadRow from a
 * DataStreamReader row using the column map built from GetFieldHeadIndex.
 */
using System.Collections.Generic;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
	public class TDNotificator
	{
		private EInt m_Id = (EInt)0;
		private string m_Title;
		private string m_Msg;

		public void Reset()
		{

		}

		public int id
		{
			get { return m_Id; }
		}
		public string title
		{
			get { return m_Title; }
		}
		public string msg
		{
			get { return m_Msg; }
		}

		/// <summary>
		/// Reads until MoreFieldOnRow returns -1, mapping each position through filedIndex to field
		/// 0, 1 or 2. A field missing from the row keeps its starting value: zero for the id and
		/// null for the strings.
		/// </summary>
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
					case 1: // Title
						m_Title = dataR.ReadString();
						break;                    
					case 2: // Msg
						m_Msg = dataR.ReadString();
						break;                    
				}
			} // while()
		} // void ReadRow()

		/// <summary>
		/// These numbers must match the ReadRow case labels.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> fileHeadIndex = new Dictionary<string, int>(3);
			fileHeadIndex.Add("Id", 0);
			fileHeadIndex.Add("Title", 1);
			fileHeadIndex.Add("Msg", 2);

			return fileHeadIndex;
		}
	}
}
