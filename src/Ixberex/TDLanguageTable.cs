using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Static cache of the loaded language table, keyed by text key. The file read is
    /// language_&lt;key&gt;.
    /// </summary>
    public static class TDLanguageTable
    {
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "language");
        private static Dictionary<string, TDLanguage> m_DataCache = new Dictionary<string, TDLanguage>();
        private static List<TDLanguage> m_DataList = new List<TDLanguage>();
        private const string DEFAULT_LANGUAGE = "cn";
        private static TDTableMetaData m_LanguageMetaData = new TDTableMetaData(Parse, string.Format("{0}_{1}", m_MetaData.tableName, DEFAULT_LANGUAGE));

        private static void CompleteRowAdd(TDLanguage tdData)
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
            int[] fieldIndex = dataReader.GetFieldIndex(TDLanguage.GetFieldHeadIndex());
            for (int i = 0; i < rowCount; ++i)
            {
                TDLanguage memberInstance = new TDLanguage();
                memberInstance.ReadRow(dataReader, fieldIndex);
                OnAddRow(memberInstance);
                memberInstance.Reset();
                CompleteRowAdd(memberInstance);
            }
            Log.i(string.Format("Parse Success TDLanguage"));
        }

        /// <summary>
        /// A repeated key is logged and the later row is dropped.
        /// </summary>
        private static void OnAddRow(TDLanguage memberInstance)
        {
            string id = memberInstance.key;
            if (m_DataCache.ContainsKey(id))
            {
                Log.e(string.Format("Invaild,  TDLanguageTable Id already exists {0}", id));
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

        public static List<TDLanguage> dataList
        {
            get { return m_DataList; }
        }

        /// <summary>
        /// An unknown key logs a warning and returns null.
        /// </summary>
        public static TDLanguage GetData(string key)
        {
            if (m_DataCache.ContainsKey(key))
                return m_DataCache[key];
            Log.w(string.Format("Can't find key {0} in TDLanguage", key));
            return null;
        }

        /// <summary>
        /// The table of the default language, for example language_cn. TableModule.SwitchLanguage
        /// loads another one through Parse.
        /// </summary>
        public static TDTableMetaData GetLanguageMetaData()
        {
            return m_LanguageMetaData;
        }

        /// <summary>
        /// Text of key, with each \n written in the file turned into a line break. An unknown key
        /// logs a warning and returns the key itself.
        /// </summary>
        public static string Get(string key)
        {
            TDLanguage data;
            if (m_DataCache.TryGetValue(key, out data))
            {
                return data.value.Replace("\\n", "\n");
            }
            Log.w(string.Format("Can't find key {0} in TDLanguage", key));
            return key;
        }
    }
}
