/*
 * Loads the app settings table named "appConfig" into static caches: Parse reads rows with
 * DataStreamReader, each into a TDAppConfig, and OnAddRow files it by key in a dictionary and, in
 * file order, in a list. GetData, count and dataList only read what the latest Parse left.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Static cache of the app settings, keyed by setting key.
    /// </summary>
    public static class TDAppConfigTable
    {
        /// <summary>
        /// Pairs Parse with the table name; metaData returns it.
        /// </summary>
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "appConfig");
        private static Dictionary<string, TDAppConfig> m_DataCache = new Dictionary<string, TDAppConfig>();
        private static List<TDAppConfig> m_DataList = new List<TDAppConfig>();

        private static void CompleteRowAdd(TDAppConfig tdData)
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
            // ReadRow switches on these codes, Key 0 and Value 1, not on column positions.
            int[] fieldIndex = dataReader.GetFieldIndex(TDAppConfig.GetFieldHeadIndex());
            for (int i = 0; i < rowCount; ++i)
            {
                // Rows are separate objects; each kept one lives on in both caches.
                TDAppConfig memberInstance = new TDAppConfig();
                memberInstance.ReadRow(dataReader, fieldIndex);
                OnAddRow(memberInstance);
                // Reset and CompleteRowAdd are empty, and they run even for a dropped row.
                memberInstance.Reset();
                CompleteRowAdd(memberInstance);
            }
            Log.i(string.Format("Parse Success TDAppConfig"));
        }

        /// <summary>
        /// A repeated key is logged and the later row is dropped.
        /// </summary>
        private static void OnAddRow(TDAppConfig memberInstance)
        {
            // Example: keys x, y, x give two cached rows, dataList [x, y] and one error for the
            // second x.
            string id = memberInstance.key;
            if (m_DataCache.ContainsKey(id))
            {
                Log.e(string.Format("Invaild,  TDAppConfigTable Id already exists {0}", id));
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

        public static List<TDAppConfig> dataList
        {
            // The list itself, not a copy: adding through it bypasses the key dictionary.
            get { return m_DataList; }
        }

        /// <summary>
        /// An unknown key logs a warning and returns null.
        /// </summary>
        public static TDAppConfig GetData(string key)
        {
            // Two lookups, ContainsKey and the indexer; a null key throws ArgumentNullException.
            if (m_DataCache.ContainsKey(key))
                return m_DataCache[key];
            Log.w(string.Format("Can't find key {0} in TDAppConfig", key));
            return null;
        }
    }
}
