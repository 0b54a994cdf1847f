using System.Collections.Generic;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// Static cache of the credit texts, keyed by text key. The file read is
    /// creditLanguage_&lt;key&gt;.
    /// </summary>
    public static class TDCreditLanguageTable
    {
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "creditLanguage");
        private static Dictionary<string, TDCreditLanguage> m_DataCache = new Dictionary<string, TDCreditLanguage>();
        private static List<TDCreditLanguage> m_DataList = new List<TDCreditLanguage>();
        private const string DEFAULT_LANGUAGE = "cn";
        private static TDTableMetaData m_LanguageMetaData = new TDTableMetaData(Parse, string.Format("{0}_{1}", m_MetaData.tableName, DEFAULT_LANGUAGE));

        private static void CompleteRowAdd(TDCreditLanguage tdData)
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
            int[] fieldIndex = dataReader.GetFieldIndex(TDCreditLanguage.GetFieldHeadIndex());
            for (int i = 0; i < rowCount; ++i)
            {
                TDCreditLanguage memberInstance = new TDCreditLanguage();
                memberInstance.ReadRow(dataReader, fieldIndex);
                OnAddRow(memberInstance);
                memberInstance.Reset();
                CompleteRowAdd(memberInstance);
            }
            Log.i(string.Format("Parse Success TDCreditLanguage"));
        }

        /// <summary>
        /// A repeated key is logged and the later row is dropped.
        /// </summary>
        private static void OnAddRow(TDCreditLanguage memberInstance)
        {
            string id = memberInstance.key;
            if (m_DataCache.ContainsKey(id))
            {
                Log.e(string.Format("Invaild,  TDCreditLanguageTable Id already exists {0}", id));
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

        public static List<TDCreditLanguage> dataList
        {
            get { return m_DataList; }
        }

        /// <summary>
        /// An unknown key logs a warning and returns null.
        /// </summary>
        public static TDCreditLanguage GetData(string key)
        {
            if (m_DataCache.ContainsKey(key))
                return m_DataCache[key];
            Log.w(string.Format("Can't find key {0} in TDCreditLanguage", key));
            return null;
        }

        /// <summary>
        /// The table of the default language, creditLanguage_cn.
        /// </summary>
        public static TDTableMetaData GetLanguageMetaData()
        {
            return m_LanguageMetaData;
        }

        /// <summary>
        /// Text of key, with each \n written in the file turned into a line break. An unknown key
        /// logs a warning and returns the key itself.
        /// </summary>
        public static string GetFormat(string key)
        {
            TDCreditLanguage data;
            if (m_DataCache.TryGetValue(key, out data))
            {
                return data.value.Replace("\\n", "\n");
            }
            Log.w(string.Format("Can't find key {0} in TDCreditLanguage", key));
            return key;
        }
    }
}
