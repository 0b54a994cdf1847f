/*
 * Loads the purchase table from bytes into a dictionary keyed by product id and a list kept in
 * file order. Parse is handed to the metadata so the table loader can call it. It reads each row
 * into a TDPurchase, and OnAddRow adds that row to both collections unless its id is already
 * present. GetData, count and dataList read these shared static collections, which stay empty
 * until Parse has run.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Static cache of the purchase products, keyed by product id.
    /// </summary>
    public static class TDPurchaseTable
    {
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "purchase");
        /// <summary>
        /// Every add and clear touches this and m_DataList together, so count always equals
        /// dataList.Count.
        /// </summary>
        private static Dictionary<string, TDPurchase> m_DataCache = new Dictionary<string, TDPurchase>();
        private static List<TDPurchase> m_DataList = new List<TDPurchase>();

        private static void CompleteRowAdd(TDPurchase tdData)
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
            // Built once from the header map and shared by every row's ReadRow call.
            int[] fieldIndex = dataReader.GetFieldIndex(TDPurchase.GetFieldHeadIndex());
            for (int i = 0; i < rowCount; ++i)
            {
                TDPurchase memberInstance = new TDPurchase();
                memberInstance.ReadRow(dataReader, fieldIndex);
                // Each row is added before the per-row hooks run, in file order.
                OnAddRow(memberInstance);
                memberInstance.Reset();
                CompleteRowAdd(memberInstance);
            }
            Log.i(string.Format("Parse Success TDPurchase"));
        }

        /// <summary>
        /// A repeated id is logged and the later row is dropped.
        /// </summary>
        private static void OnAddRow(TDPurchase memberInstance)
        {
            // Example: rows with ids a, b, a leave count at 2, with the first a kept.
            string id = memberInstance.id;
            if (m_DataCache.ContainsKey(id))
            {
                Log.e(string.Format("Invaild,  TDPurchaseTable Id already exists {0}", id));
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

        public static List<TDPurchase> dataList
        {
            get { return m_DataList; }
        }

        /// <summary>
        /// An unknown key logs a warning and returns null.
        /// </summary>
        public static TDPurchase GetData(string key)
        {
            // A hit returns the cached object itself, so every caller sees the same instance.
            if (m_DataCache.ContainsKey(key))
                return m_DataCache[key];
            Log.w(string.Format("Can't find key {0} in TDPurchase", key));
            return null;
        }
    }
}
