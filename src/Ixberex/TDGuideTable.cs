using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Static cache of the guide table by id; dataList holds every guide in file order.
    /// </summary>
    public static class TDGuideTable
    {
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "guide");
        private static Dictionary<int, TDGuide> m_DataCache = new Dictionary<int, TDGuide>();
        private static List<TDGuide> m_DataList = new List<TDGuide>();

        private static void CompleteRowAdd(TDGuide tdData)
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
            int[] fieldIndex = dataReader.GetFieldIndex(TDGuide.GetFieldHeadIndex());
            for (int i = 0; i < rowCount; ++i)
            {
                TDGuide memberInstance = new TDGuide();
                memberInstance.ReadRow(dataReader, fieldIndex);
                OnAddRow(memberInstance);
                memberInstance.Reset();
                CompleteRowAdd(memberInstance);
            }
            Log.i(string.Format("Parse Success TDGuide"));
        }

        /// <summary>
        /// A repeated id is logged and the later row is dropped.
        /// </summary>
        private static void OnAddRow(TDGuide memberInstance)
        {
            int id = memberInstance.id;
            if (m_DataCache.ContainsKey(id))
            {
                Log.e(string.Format("Invaild,  TDGuideTable Id already exists {0}", id));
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

        public static List<TDGuide> dataList
        {
            get { return m_DataList; }
        }

        /// <summary>
        /// An unknown key logs a warning and returns null.
        /// </summary>
        public static TDGuide GetData(int key)
        {
            if (m_DataCache.ContainsKey(key))
                return m_DataCache[key];
            Log.w(string.Format("Can't find key {0} in TDGuide", key));
            return null;
        }
    }
}
