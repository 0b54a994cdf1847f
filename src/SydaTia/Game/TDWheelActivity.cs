/*
 * Holds one wheel-activity row: id, num and type integers plus seven per-day reward strings.
 * GetRandomReward picks one reward from a day's string by a weighted draw. GetDayStr selects the
 * string for a zero-based day, entries in it are separated by '|', and each entry is a comma list
 * whose first number is the result and whose second is the weight. ReadRow and GetFieldHeadIndex
 * load the row the same way the other row classes do.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
	public class TDWheelActivity
	{
		private EInt m_Id = (EInt)0;
		private EInt m_Num = (EInt)0;
		private EInt m_Type = (EInt)0;
		private string m_Day1;
		private string m_Day2;
		private string m_Day3;
		private string m_Day4;
		private string m_Day5;
		private string m_Day6;
		private string m_Day7;

		public void Reset()
		{

		}

		/// <summary>
		/// Builds running weight totals that start from 0, draws r from RandomHelper.Range(0,
		/// total), and returns the first number of the first entry whose running total exceeds r.
		/// For example, '101,30|102,70' gives totals 0, 30, 100. With r = 45, the test 45 &lt; 30
		/// fails and 45 &lt; 100 passes, so the index is 1 and 102 is returned. If no total exceeds
		/// r, resultIndex stays 0 and the first entry is returned.
		/// </summary>
		public int GetRandomReward(int day)
		{
			List<string> values = Helper.String2ListString(GetDayStr(day), "|");
			int total = 0;
			List<int> weightList = new List<int>();
			weightList.Add(0);

			for (int i = 0; i < values.Count; i++)
			{
				// Each entry needs at least two comma-separated numbers, since index 1 is read as
				// its weight.
				List<int> vals = Helper.String2ListInt(values[i], ",");
				int weight = vals[1];

				total += weight;
				weightList.Add(total);

			}

			int r = RandomHelper.Range(0, total);
			int resultIndex = 0;

			// The loop starts at 1 because weightList[0] is the leading 0, and position i marks
			// the end of entry i - 1.
			for (int i = 1; i < weightList.Count; i++)
			{
				if (r < weightList[i] )
				{
					resultIndex = i - 1;
					break;

				}
			}

			return Helper.String2ListInt(values[resultIndex], ",")[0];
		}

		/// <summary>
		/// Days are zero-based: 0 returns day1 and 6 returns day7. Any other value yields an empty
		/// string.
		/// </summary>
		private string GetDayStr(int day)
		{
			switch (day)
			{
				case 0:
					return day1;
				case 1:
					return day2;
				case 2:
					return day3;
				case 3:
					return day4;
				case 4:
					return day5;
				case 5:
					return day6;
				case 6:
					return day7;
				default:
					return "";
			}
		}

		public int id
		{
			get { return m_Id; }
		}
		public int num
		{
			get { return m_Num; }
		}
		public int type
		{
			get { return m_Type; }
		}
		public string day1
		{
			get { return m_Day1; }
		}
		public string day2
		{
			get { return m_Day2; }
		}
		public string day3
		{
			get { return m_Day3; }
		}
		public string day4
		{
			get { return m_Day4; }
		}
		public string day5
		{
			get { return m_Day5; }
		}
		public string day6
		{
			get { return m_Day6; }
		}
		public string day7
		{
			get { return m_Day7; }
		}

		/// <summary>
		/// Reads until MoreFieldOnRow gives -1, with filedIndex choosing field 0 to 9 for each
		/// position.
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
					case 1: // Num
						m_Num = (EInt)dataR.ReadInt();
						break;                    
					case 2: // Type
						m_Type = (EInt)dataR.ReadInt();
						break;                    
					case 3: // Day1
						m_Day1 = dataR.ReadString();
						break;                    
					case 4: // Day2
						m_Day2 = dataR.ReadString();
						break;                    
					case 5: // Day3
						m_Day3 = dataR.ReadString();
						break;                    
					case 6: // Day4
						m_Day4 = dataR.ReadString();
						break;                    
					case 7: // Day5
						m_Day5 = dataR.ReadString();
						break;                    
					case 8: // Day6
						m_Day6 = dataR.ReadString();
						break;                    
					case 9: // Day7
						m_Day7 = dataR.ReadString();
						break;                    
				}
			} // while()
		} // void ReadRow()

		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			// These ten numbers must match the case labels in ReadRow.
			Dictionary<string, int> fileHeadIndex = new Dictionary<string, int>(10);
			fileHeadIndex.Add("Id", 0);
			fileHeadIndex.Add("Num", 1);
			fileHeadIndex.Add("Type", 2);
			fileHeadIndex.Add("Day1", 3);
			fileHeadIndex.Add("Day2", 4);
			fileHeadIndex.Add("Day3", 5);
			fileHeadIndex.Add("Day4", 6);
			fileHeadIndex.Add("Day5", 7);
			fileHeadIndex.Add("Day6", 8);
			fileHeadIndex.Add("Day7", 9);

			return fileHeadIndex;
		}
	}
}
