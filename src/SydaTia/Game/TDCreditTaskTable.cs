using System.Collections.Generic;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// Static cache of the daily tasks by id, plus a lookup by server mission id built in
    /// InitTaskServerDict.
    /// </summary>
    public static class TDCreditTaskTable
    {
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "creditTask");
        private static Dictionary<int, TDCreditTask> m_DataCache = new Dictionary<int, TDCreditTask>();
        private static List<TDCreditTask> m_DataList = new List<TDCreditTask>();
        private static Dictionary<string, TDCreditTask> m_ServerDict = new Dictionary<string, TDCreditTask>();

        private static void CompleteRowAdd(TDCreditTask tdData)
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
            int[] fieldIndex = dataReader.GetFieldIndex(TDCreditTask.GetFieldHeadIndex());
            for (int i = 0; i < rowCount; ++i)
            {
                TDCreditTask memberInstance = new TDCreditTask();
                memberInstance.ReadRow(dataReader, fieldIndex);
                OnAddRow(memberInstance);
                memberInstance.Reset();
                CompleteRowAdd(memberInstance);
            }
            Log.i(string.Format("Parse Success TDCreditTask"));
        }

        /// <summary>
        /// A repeated id is logged and the later row is dropped.
        /// </summary>
        private static void OnAddRow(TDCreditTask memberInstance)
        {
            int id = memberInstance.id;
            if (m_DataCache.ContainsKey(id))
            {
                Log.e(string.Format("Invaild,  TDCreditTaskTable Id already exists {0}", id));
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

        public static List<TDCreditTask> dataList
        {
            get { return m_DataList; }
        }

        /// <summary>
        /// An unknown key logs a warning and returns null.
        /// </summary>
        public static TDCreditTask GetData(int key)
        {
            if (m_DataCache.ContainsKey(key))
                return m_DataCache[key];
            Log.w(string.Format("Can't find key {0} in TDCreditTask", key));
            return null;
        }

        public static void InitTaskServerDict()
        {
            m_ServerDict.Clear();
            for (int i = 0; i < m_DataList.Count; ++i)
            {
                m_ServerDict[m_DataList[i].serverId] = m_DataList[i];
            }
        }

        /// <summary>
        /// The task whose serverId is id, or null for any other mission.
        /// </summary>
        public static TDCreditTask GetTaskConf(string id)
        {
            TDCreditTask conf;
            if (m_ServerDict.TryGetValue(id, out conf))
            {
                return conf;
            }
            return null;
        }
    }
}
