/*
 * Loads the ad settings table: a TDTableMetaData pairs Parse with the name "adConfig", and Parse
 * reads each row into a TDAdConfig and stores it in both a key dictionary and a file-order list.
 * GetData and count use the dictionary, and dataList uses the list; a row dropped as a duplicate
 * is in neither.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Static cache of the ad settings, keyed by setting key.
    /// </summary>
    public static class TDAdConfigTable
    {
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "adConfig");
        /// <summary>
        /// Lookup by key; count reads it, so it counts distinct keys, not file rows.
        /// </summary>
        private static Dictionary<string, TDAdConfig> m_DataCache = new Dictionary<string, TDAdConfig>();
        /// <summary>
        /// Kept rows in file order; dataList hands out this list itself, so changes made through it
        /// change the cache.
        /// </summary>
        private static List<TDAdConfig> m_DataList = new List<TDAdConfig>();

        /// <summary>
        /// Empty per-row hook, called after OnAddRow even when the row was dropped.
        /// </summary>
        private static void CompleteRowAdd(TDAdConfig tdData)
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
            // Maps each column of the file to the code from GetFieldHeadIndex that ReadRow
            // switches on.
            int[] fieldIndex = dataReader.GetFieldIndex(TDAdConfig.GetFieldHeadIndex());
            for (int i = 0; i < rowCount; ++i)
            {
                TDAdConfig memberInstance = new TDAdConfig();
                memberInstance.ReadRow(dataReader, fieldIndex);
                OnAddRow(memberInstance);
                memberInstance.Reset();
                CompleteRowAdd(memberInstance);
            }
            Log.i(string.Format("Parse Success TDAdConfig"));
        }

        /// <summary>
        /// A repeated key is logged and the later row is dropped.
        /// </summary>
        private static void OnAddRow(TDAdConfig memberInstance)
        {
            // A row with no Key field leaves key null, and ContainsKey then throws
            // ArgumentNullException.
            string id = memberInstance.key;
            if (m_DataCache.ContainsKey(id))
            {
                Log.e(string.Format("Invaild,  TDAdConfigTable Id already exists {0}", id));
                return;
            }
            m_DataCache.Add(id, memberInstance);
            // Example: keys a, b, a give count 2, dataList [a, b] and one error for a.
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

        public static List<TDAdConfig> dataList
        {
            get { return m_DataList; }
        }

        /// <summary>
        /// An unknown key logs a warning and returns null.
        /// </summary>
        public static TDAdConfig GetData(string key)
        {
            if (m_DataCache.ContainsKey(key))
                return m_DataCache[key];
            Log.w(string.Format("Can't find key {0} in TDAdConfig", key));
            return null;
        }
    }
}
