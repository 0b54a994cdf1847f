using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Ixberex
{
    /// <summary>
    /// Reads a table file: UTF-8 text, one row a line, cells split by tabs, the first row naming
    /// the fields. Blank lines are skipped and a trailing \r is dropped. Rows are read in order,
    /// one column at a time, through MoreFieldOnRow and the Read methods.
    /// </summary>
    public class DataStreamReader
    {
        private string[] m_Head = new string[0];
        private List<string[]> m_Rows = new List<string[]>();
        private int m_RowIndex = 0;
        private int m_FieldIndex = -1;

        public DataStreamReader(byte[] data)
        {
            string text = Encoding.UTF8.GetString(data);
            // A byte order mark at the start would otherwise stick to the first field name.
            if (text.Length > 0 && text[0] == '\uFEFF')
            {
                text = text.Substring(1);
            }

            bool hasHead = false;
            string[] lines = text.Split('\n');
            for (int i = 0; i < lines.Length; ++i)
            {
                string line = lines[i].TrimEnd('\r');
                if (line.Trim().Length == 0)
                {
                    continue;
                }
                string[] cells = line.Split('\t');
                if (!hasHead)
                {
                    m_Head = cells;
                    hasHead = true;
                }
                else
                {
                    m_Rows.Add(cells);
                }
            }
        }

        /// <summary>
        /// The number of data rows, the field-name row not counted.
        /// </summary>
        public int GetRowCount()
        {
            return m_Rows.Count;
        }

        /// <summary>
        /// For each column of the file, the code that fieldHeadIndex gives its name, or -1 for a
        /// column the row class does not know.
        /// </summary>
        public int[] GetFieldIndex(Dictionary<string, int> fieldHeadIndex)
        {
            int[] fieldIndex = new int[m_Head.Length];
            for (int i = 0; i < m_Head.Length; ++i)
            {
                int code;
                fieldIndex[i] = fieldHeadIndex.TryGetValue(m_Head[i].Trim(), out code) ? code : -1;
            }
            return fieldIndex;
        }

        /// <summary>
        /// The column index of the next cell on the current row. At the row's end it returns -1
        /// and moves on to the next row. Cells beyond the field-name row are ignored.
        /// </summary>
        public int MoreFieldOnRow()
        {
            if (m_RowIndex >= m_Rows.Count)
            {
                return -1;
            }
            ++m_FieldIndex;
            if (m_FieldIndex < m_Rows[m_RowIndex].Length && m_FieldIndex < m_Head.Length)
            {
                return m_FieldIndex;
            }
            m_FieldIndex = -1;
            ++m_RowIndex;
            return -1;
        }

        /// <summary>
        /// An empty cell reads 0.
        /// </summary>
        public int ReadInt()
        {
            string cell = GetCell().Trim();
            return cell.Length == 0 ? 0 : int.Parse(cell, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// An empty cell reads 0.
        /// </summary>
        public float ReadFloat()
        {
            string cell = GetCell().Trim();
            return cell.Length == 0 ? 0f : float.Parse(cell, CultureInfo.InvariantCulture);
        }

        public string ReadString()
        {
            return GetCell();
        }

        private string GetCell()
        {
            return m_Rows[m_RowIndex][m_FieldIndex];
        }
    }
}
