using System.Collections.Generic;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// Static cache of the credit consts by id, plus a lookup by key built in InitConst.
    /// </summary>
    public static class TDCreditConstTable
    {
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "creditConst");
        private static Dictionary<int, TDCreditConst> m_DataCache = new Dictionary<int, TDCreditConst>();
        private static List<TDCreditConst> m_DataList = new List<TDCreditConst>();
        private static Dictionary<string, string> m_ConstDict = new Dictionary<string, string>();

        private static void CompleteRowAdd(TDCreditConst tdData)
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
            int[] fieldIndex = dataReader.GetFieldIndex(TDCreditConst.GetFieldHeadIndex());
            for (int i = 0; i < rowCount; ++i)
            {
                TDCreditConst memberInstance = new TDCreditConst();
                memberInstance.ReadRow(dataReader, fieldIndex);
                OnAddRow(memberInstance);
                memberInstance.Reset();
                CompleteRowAdd(memberInstance);
            }
            Log.i(string.Format("Parse Success TDCreditConst"));
        }

        /// <summary>
        /// A repeated id is logged and the later row is dropped.
        /// </summary>
        private static void OnAddRow(TDCreditConst memberInstance)
        {
            int id = memberInstance.id;
            if (m_DataCache.ContainsKey(id))
            {
                Log.e(string.Format("Invaild,  TDCreditConstTable Id already exists {0}", id));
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

        public static List<TDCreditConst> dataList
        {
            get { return m_DataList; }
        }

        /// <summary>
        /// An unknown key logs a warning and returns null.
        /// </summary>
        public static TDCreditConst GetData(int key)
        {
            if (m_DataCache.ContainsKey(key))
                return m_DataCache[key];
            Log.w(string.Format("Can't find key {0} in TDCreditConst", key));
            return null;
        }

        public static void InitConst()
        {
            m_ConstDict.Clear();
            for (int i = 0; i < m_DataList.Count; ++i)
            {
                m_ConstDict[m_DataList[i].key] = m_DataList[i].value;
            }
        }

        /// <summary>
        /// The value of key. An unknown key, or one asked before InitConst, logs a warning and
        /// gives "".
        /// </summary>
        public static string GetKeyStr(string key)
        {
            string value;
            if (m_ConstDict.TryGetValue(key, out value))
            {
                return value;
            }
            Log.w(string.Format("Can't find key {0} in TDCreditConst", key));
            return "";
        }

        /// <summary>
        /// The value of key as an int; an unknown or empty one gives 0.
        /// </summary>
        public static int GetKeyInt(string key)
        {
            string value = GetKeyStr(key);
            return string.IsNullOrEmpty(value) ? 0 : int.Parse(value);
        }
    }
}
