using System.Collections.Generic;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// Static cache of the achievements by id, plus a lookup by server mission id built in
    /// InitAchievementServerDict.
    /// </summary>
    public static class TDCreditAchievementTable
    {
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "creditAchievement");
        private static Dictionary<int, TDCreditAchievement> m_DataCache = new Dictionary<int, TDCreditAchievement>();
        private static List<TDCreditAchievement> m_DataList = new List<TDCreditAchievement>();
        private static Dictionary<string, TDCreditAchievement> m_ServerDict = new Dictionary<string, TDCreditAchievement>();

        private static void CompleteRowAdd(TDCreditAchievement tdData)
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
            int[] fieldIndex = dataReader.GetFieldIndex(TDCreditAchievement.GetFieldHeadIndex());
            for (int i = 0; i < rowCount; ++i)
            {
                TDCreditAchievement memberInstance = new TDCreditAchievement();
                memberInstance.ReadRow(dataReader, fieldIndex);
                OnAddRow(memberInstance);
                memberInstance.Reset();
                CompleteRowAdd(memberInstance);
            }
            Log.i(string.Format("Parse Success TDCreditAchievement"));
        }

        /// <summary>
        /// A repeated id is logged and the later row is dropped.
        /// </summary>
        private static void OnAddRow(TDCreditAchievement memberInstance)
        {
            int id = memberInstance.id;
            if (m_DataCache.ContainsKey(id))
            {
                Log.e(string.Format("Invaild,  TDCreditAchievementTable Id already exists {0}", id));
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

        public static List<TDCreditAchievement> dataList
        {
            get { return m_DataList; }
        }

        /// <summary>
        /// An unknown key logs a warning and returns null.
        /// </summary>
        public static TDCreditAchievement GetData(int key)
        {
            if (m_DataCache.ContainsKey(key))
                return m_DataCache[key];
            Log.w(string.Format("Can't find key {0} in TDCreditAchievement", key));
            return null;
        }

        public static void InitAchievementServerDict()
        {
            m_ServerDict.Clear();
            for (int i = 0; i < m_DataList.Count; ++i)
            {
                m_ServerDict[m_DataList[i].serverId] = m_DataList[i];
            }
        }

        /// <summary>
        /// The achievement whose serverId is id, or null for any other mission.
        /// </summary>
        public static TDCreditAchievement GetAchievementConf(string id)
        {
            TDCreditAchievement conf;
            if (m_ServerDict.TryGetValue(id, out conf))
            {
                return conf;
            }
            return null;
        }
    }
}
