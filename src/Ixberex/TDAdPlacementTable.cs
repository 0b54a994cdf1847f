using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Static cache of the ad placements, keyed by placement id and kept in file order.
    /// </summary>
    public static class TDAdPlacementTable
    {
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "adPlacement");
        private static Dictionary<string, TDAdPlacement> m_DataCache = new Dictionary<string, TDAdPlacement>();
        private static List<TDAdPlacement> m_DataList = new List<TDAdPlacement>();

        private static void CompleteRowAdd(TDAdPlacement tdData)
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
            int[] fieldIndex = dataReader.GetFieldIndex(TDAdPlacement.GetFieldHeadIndex());
            for (int i = 0; i < rowCount; ++i)
            {
                TDAdPlacement memberInstance = new TDAdPlacement();
                memberInstance.ReadRow(dataReader, fieldIndex);
                OnAddRow(memberInstance);
                memberInstance.Reset();
                CompleteRowAdd(memberInstance);
            }
            Log.i(string.Format("Parse Success TDAdPlacement"));
        }

        /// <summary>
        /// A repeated id is logged and the later row is dropped.
        /// </summary>
        private static void OnAddRow(TDAdPlacement memberInstance)
        {
            string id = memberInstance.id;
            if (m_DataCache.ContainsKey(id))
            {
                Log.e(string.Format("Invaild,  TDAdPlacementTable Id already exists {0}", id));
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

        public static List<TDAdPlacement> dataList
        {
            get { return m_DataList; }
        }

        /// <summary>
        /// An unknown key logs a warning and returns null.
        /// </summary>
        public static TDAdPlacement GetData(string key)
        {
            if (m_DataCache.ContainsKey(key))
                return m_DataCache[key];
            Log.w(string.Format("Can't find key {0} in TDAdPlacement", key));
            return null;
        }
    }
}
