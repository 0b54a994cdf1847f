/*
 * Loads the social platform table from bytes into a dictionary keyed by platform name and a list
 * kept in file order. Parse is reached through the metadata built at startup. It empties both
 * collections, reads one TDSocialAdapter per row and hands each to OnAddRow, which keeps only the
 * first row for each name. GetData, count and dataList then read the same static state, which is
 * empty before the first Parse.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Static cache of the social platform table, keyed by platform name.
    /// </summary>
    public static class TDSocialAdapterTable
    {
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "socialAdapter");
        /// <summary>
        /// Kept in step with m_DataList: a row goes into both or neither.
        /// </summary>
        private static Dictionary<string, TDSocialAdapter> m_DataCache = new Dictionary<string, TDSocialAdapter>();
        private static List<TDSocialAdapter> m_DataList = new List<TDSocialAdapter>();

        private static void CompleteRowAdd(TDSocialAdapter tdData)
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
            // Computed once per Parse, so every row is read with the same header layout.
            int[] fieldIndex = dataReader.GetFieldIndex(TDSocialAdapter.GetFieldHeadIndex());
            for (int i = 0; i < rowCount; ++i)
            {
                TDSocialAdapter memberInstance = new TDSocialAdapter();
                memberInstance.ReadRow(dataReader, fieldIndex);
                // The hooks run after the row is stored, so they see it already in the cache.
                OnAddRow(memberInstance);
                memberInstance.Reset();
                CompleteRowAdd(memberInstance);
            }
            Log.i(string.Format("Parse Success TDSocialAdapter"));
        }

        /// <summary>
        /// A repeated id is logged and the later row is dropped.
        /// </summary>
        private static void OnAddRow(TDSocialAdapter memberInstance)
        {
            // Example: platform rows x, y, x add x and y, log an error for the second x, and leave
            // count at 2.
            string id = memberInstance.id;
            if (m_DataCache.ContainsKey(id))
            {
                Log.e(string.Format("Invaild,  TDSocialAdapterTable Id already exists {0}", id));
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

        public static List<TDSocialAdapter> dataList
        {
            get { return m_DataList; }
        }

        /// <summary>
        /// An unknown key logs a warning and returns null.
        /// </summary>
        public static TDSocialAdapter GetData(string key)
        {
            // The same stored instance is returned on each hit, and a miss gives null after a
            // warning.
            if (m_DataCache.ContainsKey(key))
                return m_DataCache[key];
            Log.w(string.Format("Can't find key {0} in TDSocialAdapter", key));
            return null;
        }
    }
}
