/*
 * Holds one row of the guide step table, filled column by column from a DataStreamReader.
 * GetFieldHeadIndex gives the header-name-to-code map that TDGuideStepTable passes to the reader's
 * GetFieldIndex, and the resulting array is what ReadRow switches on, so the codes in both methods
 * must agree.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
	/// <summary>
	/// One guide step row: its guide, its place in that guide and the command class name(s) with their
	/// params.
	/// </summary>
	public class TDGuideStep
	{
		/// <summary>
		/// The numeric fields start at 0, so a column absent from the file leaves 0 here, while the
		/// two strings stay null.
		/// </summary>
		private EInt m_Id = (EInt)0;
		private EInt m_GuideId = (EInt)0;
		private EInt m_StepIndex = (EInt)0;
		private string m_Command;
		private string m_CommandParam;

		public void Reset()
		{

		}

		public int id
		{
			get { return m_Id; }
		}
		public int guideId
		{
			get { return m_GuideId; }
		}
		public int stepIndex
		{
			get { return m_StepIndex; }
		}
		public string command
		{
			get { return m_Command; }
		}
		public string commandParam
		{
			get { return m_CommandParam; }
		}

		public void ReadRow(DataStreamReader dataR, int[] filedIndex)
		{
			int index = 0;
			while (true)
			{
				// MoreFieldOnRow gives the position of the next column on this row, or -1 when the
				// row ends; filedIndex turns that position into the code used below.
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
					case 1: // GuideId
						m_GuideId = (EInt)dataR.ReadInt();
						break;
					case 2: // StepIndex
						m_StepIndex = (EInt)dataR.ReadInt();
						break;
					case 3: // Command
						m_Command = dataR.ReadString();
						break;
					case 4: // CommandParam
						m_CommandParam = dataR.ReadString();
						break;
				}
			} // while()
		} // void ReadRow()

		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> fileHeadIndex = new Dictionary<string, int>(5);
			fileHeadIndex.Add("Id", 0);
			fileHeadIndex.Add("GuideId", 1);
			fileHeadIndex.Add("StepIndex", 2);
			fileHeadIndex.Add("Command", 3);
			fileHeadIndex.Add("CommandParam", 4);

			return fileHeadIndex;
		}
	}
}
