using System.Collections.Generic;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// Static cache of the part-time jobs by id, also kept as a list in file order.
    /// </summary>
    public static class TDPartTimeActivityTable
    {
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "partTimeActivity");
        private static Dictionary<int, TDPartTimeActivity> m_DataCache = new Dictionary<int, TDPartTimeActivity>();
        private static List<TDPartTimeActivity> m_DataList = new List<TDPartTimeActivity>();

        private static void CompleteRowAdd(TDPartTimeActivity tdData)
        {

        }

        public static TDTableMetaData metaData
        {
            get { return m_MetaData; }
        }

        /// <summary>
        /// The caches are cleared first, so Reload replaces the table.
        /// </summary>
        public static void Parse(byte[] fileData)
        {
            m_DataCache.Clear();
            m_DataList.Clear();
            DataStreamReader dataReader = new DataStreamReader(fileData);
            int rowCount = dataReader.GetRowCount();
            int[] fieldIndex = dataReader.GetFieldIndex(TDPartTimeActivity.GetFieldHeadIndex());
            for (int i = 0; i < rowCount; ++i)
            {
                TDPartTimeActivity memberInstance = new TDPartTimeActivity();
                memberInstance.ReadRow(dataReader, fieldIndex);
                OnAddRow(memberInstance);
                memberInstance.Reset();
                CompleteRowAdd(memberInstance);
            }
            Log.i(string.Format("Parse Success TDPartTimeActivity"));
        }

        /// <summary>
        /// A repeated id is logged and the later row is dropped.
        /// </summary>
        private static void OnAddRow(TDPartTimeActivity memberInstance)
        {
            int id = memberInstance.id;
            if (m_DataCache.ContainsKey(id))
            {
                Log.e(string.Format("Invaild,  TDPartTimeActivityTable Id already exists {0}", id));
                return;
            }
            m_DataCache.Add(id, memberInstance);
            m_DataList.Add(memberInstance);
        }

        public static void Reload(byte[] fileData)
        {
            Parse(fileData);
        }

        public static int count
        {
            get { return m_DataCache.Count; }
        }

        public static List<TDPartTimeActivity> dataList
        {
            get { return m_DataList; }
        }

        /// <summary>
        /// An unknown key logs a warning and returns null.
        /// </summary>
        public static TDPartTimeActivity GetData(int key)
        {
            if (m_DataCache.ContainsKey(key))
                return m_DataCache[key];
            Log.w(string.Format("Can't find key {0} in TDPartTimeActivity", key));
            return null;
        }
    }
}
