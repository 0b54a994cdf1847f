/*
 * Loads the native ad view table named "adNativeView": Parse turns each row into a TDAdNativeView
 * through DataStreamReader and files it by id in a dictionary and, in file order, in a list. Parse
 * is exposed through metaData, Reload just calls it, and lookups read what the last parse left.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Static cache of the native ad views, keyed by view id.
    /// </summary>
    public static class TDAdNativeViewTable
    {
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "adNativeView");
        /// <summary>
        /// Lookup by view id; count is its size, so duplicate rows are not counted.
        /// </summary>
        private static Dictionary<string, TDAdNativeView> m_DataCache = new Dictionary<string, TDAdNativeView>();
        /// <summary>
        /// Returned as is by dataList, so callers see the next Parse clear and refill it.
        /// </summary>
        private static List<TDAdNativeView> m_DataList = new List<TDAdNativeView>();

        private static void CompleteRowAdd(TDAdNativeView tdData)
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
            // If reading throws partway, the rows added before it stay and the rest are missing.
            m_DataCache.Clear();
            m_DataList.Clear();
            DataStreamReader dataReader = new DataStreamReader(fileData);
            int rowCount = dataReader.GetRowCount();
            int[] fieldIndex = dataReader.GetFieldIndex(TDAdNativeView.GetFieldHeadIndex());
            for (int i = 0; i < rowCount; ++i)
            {
                // A new object per row, because each kept row is stored by reference.
                TDAdNativeView memberInstance = new TDAdNativeView();
                memberInstance.ReadRow(dataReader, fieldIndex);
                OnAddRow(memberInstance);
                memberInstance.Reset();
                // Empty hook, reached for dropped rows too.
                CompleteRowAdd(memberInstance);
            }
            Log.i(string.Format("Parse Success TDAdNativeView"));
        }

        /// <summary>
        /// A repeated id is logged and the later row is dropped.
        /// </summary>
        private static void OnAddRow(TDAdNativeView memberInstance)
        {
            // The Id column is the key; without it, id stays null and ContainsKey throws.
            string id = memberInstance.id;
            if (m_DataCache.ContainsKey(id))
            {
                Log.e(string.Format("Invaild,  TDAdNativeViewTable Id already exists {0}", id));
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

        public static List<TDAdNativeView> dataList
        {
            get { return m_DataList; }
        }

        /// <summary>
        /// An unknown key logs a warning and returns null.
        /// </summary>
        public static TDAdNativeView GetData(string key)
        {
            if (m_DataCache.ContainsKey(key))
                return m_DataCache[key];
            Log.w(string.Format("Can't find key {0} in TDAdNativeView", key));
            return null;
        }
    }
}
