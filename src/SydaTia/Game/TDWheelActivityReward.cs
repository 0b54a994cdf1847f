/*
 * Holds one wheel-activity reward row of twelve fields. Five are integers (id, num, pieceID,
 * pieceNum and coinNum) and seven are strings (name, value, img, dotName, serverID, serverKey and
 * checkMission). ReadRow copies the current DataStreamReader row into them, picking each member by
 * the field number that filedIndex gives for the position. GetFieldHeadIndex supplies the header
 * names and numbers the reader uses to build that map. After loading, values can be read back only
 * through getters.
 */
using System.Collections.Generic;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
	public class TDWheelActivityReward
	{
		/// <summary>
		/// Integers start at zero and strings at null, so a column absent from the data leaves
		/// these starting values.
		/// </summary>
		private EInt m_Id = (EInt)0;
		private string m_Name;
		private string m_Value;
		private EInt m_Num = (EInt)0;
		private EInt m_PieceID = (EInt)0;
		private EInt m_PieceNum = (EInt)0;
		private string m_Img;
		private EInt m_CoinNum = (EInt)0;
		private string m_DotName;
		/// <summary>
		/// ServerID is kept as a string, while pieceID and id are integers, so compare it as text.
		/// </summary>
		private string m_ServerID;
		private string m_ServerKey;
		private string m_CheckMission;

		public void Reset()
		{

		}

		public int id
		{
			get { return m_Id; }
		}
		public string name
		{
			get { return m_Name; }
		}
		/// <summary>
		/// The getter named value returns the Value column as text, not as a number.
		/// </summary>
		public string value
		{
			get { return m_Value; }
		}
		public int num
		{
			get { return m_Num; }
		}
		public int pieceID
		{
			get { return m_PieceID; }
		}
		public int pieceNum
		{
			get { return m_PieceNum; }
		}
		public string img
		{
			get { return m_Img; }
		}
		public int coinNum
		{
			get { return m_CoinNum; }
		}
		public string dotName
		{
			get { return m_DotName; }
		}
		public string serverID
		{
			get { return m_ServerID; }
		}
		public string serverKey
		{
			get { return m_ServerKey; }
		}
		public string checkMission
		{
			get { return m_CheckMission; }
		}

		/// <summary>
		/// Loops until MoreFieldOnRow returns -1. Each returned position is mapped through
		/// filedIndex to a field number from 0 to 11, and that number alone decides which member is
		/// read.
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
					case 1: // Name
						m_Name = dataR.ReadString();
						break;                    
					case 2: // Value
						m_Value = dataR.ReadString();
						break;                    
					case 3: // Num
						m_Num = (EInt)dataR.ReadInt();
						break;                    
					case 4: // PieceID
						m_PieceID = (EInt)dataR.ReadInt();
						break;                    
					case 5: // PieceNum
						m_PieceNum = (EInt)dataR.ReadInt();
						break;                    
					case 6: // Img
						m_Img = dataR.ReadString();
						break;                    
					case 7: // CoinNum
						m_CoinNum = (EInt)dataR.ReadInt();
						break;                    
					case 8: // DotName
						m_DotName = dataR.ReadString();
						break;                    
					case 9: // ServerID
						m_ServerID = dataR.ReadString();
						break;                    
					case 10: // ServerKey
						m_ServerKey = dataR.ReadString();
						break;                    
					case 11: // CheckMission
						m_CheckMission = dataR.ReadString();
						break;                    
				}
			} // while()
		} // void ReadRow()

		/// <summary>
		/// These twelve numbers must match the case labels in ReadRow one for one.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> fileHeadIndex = new Dictionary<string, int>(12);
			fileHeadIndex.Add("Id", 0);
			fileHeadIndex.Add("Name", 1);
			fileHeadIndex.Add("Value", 2);
			fileHeadIndex.Add("Num", 3);
			fileHeadIndex.Add("PieceID", 4);
			fileHeadIndex.Add("PieceNum", 5);
			fileHeadIndex.Add("Img", 6);
			fileHeadIndex.Add("CoinNum", 7);
			fileHeadIndex.Add("DotName", 8);
			fileHeadIndex.Add("ServerID", 9);
			fileHeadIndex.Add("ServerKey", 10);
			fileHeadIndex.Add("CheckMission", 11);

			return fileHeadIndex;
		}
	}
}
