/*
 * Holds one row of the draw-rule table: an id, three text fields and three integer fields, which
 * can be read back only through getters. ReadRow fills the fields from the current row of a
 * DataStreamReader. GetFieldHeadIndex supplies the map from header name to field number that the
 * reader turns into the column map ReadRow switches on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
	public class TDDrawRule
	{
		private EInt m_Id = (EInt)0;
		private string m_Tips;
		private string m_Type;
		private string m_DesIcon;
		private EInt m_Amount = (EInt)0;
		private EInt m_Weight = (EInt)0;
		private EInt m_LimitCount = (EInt)0;

		public void Reset()
		{

		}
		
		public int id
		{
			get { return m_Id; }
		}
		public string tips
		{
			get { return m_Tips; }
		}
		public string type
		{
			get { return m_Type; }
		}
		public string desIcon
		{
			get { return m_DesIcon; }
		}
		public int amount
		{
			get { return m_Amount; }
		}
		public int weight
		{
			get { return m_Weight; }
		}
		public int limitCount
		{
			get { return m_LimitCount; }
		}

		/// <summary>
		/// Reads fields until MoreFieldOnRow returns -1, which ends the row. Each returned position
		/// is looked up in filedIndex, and the field number found there selects the member to read,
		/// so the data's column order need not match the case order. A field number with no case
		/// reads nothing here.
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
					case 1: // Tips
						m_Tips = dataR.ReadString();
						break;                    
					case 2: // Type
						m_Type = dataR.ReadString();
						break;                    
					case 3: // DesIcon
						m_DesIcon = dataR.ReadString();
						break;                    
					case 4: // Amount
						m_Amount = (EInt)dataR.ReadInt();
						break;                    
					case 5: // Weight
						m_Weight = (EInt)dataR.ReadInt();
						break;                    
					case 6: // LimitCount
						m_LimitCount = (EInt)dataR.ReadInt();
						break;                    
				}
			} // while()
		} // void ReadRow()

		/// <summary>
		/// These field numbers must match the case labels in ReadRow. Renaming a header or
		/// renumbering only one side would send values to the wrong member. A new dictionary is
		/// built on each call.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> fileHeadIndex = new Dictionary<string, int>(7);
			fileHeadIndex.Add("Id", 0);
			fileHeadIndex.Add("Tips", 1);
			fileHeadIndex.Add("Type", 2);
			fileHeadIndex.Add("DesIcon", 3);
			fileHeadIndex.Add("Amount", 4);
			fileHeadIndex.Add("Weight", 5);
			fileHeadIndex.Add("LimitCount", 6);

			return fileHeadIndex;
		}
	}
}
