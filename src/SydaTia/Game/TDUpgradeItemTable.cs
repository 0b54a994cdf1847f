using System.Collections.Generic;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// Static cache of the piece levels by id, plus lookups by level and by server mission id built
    /// in InitLvlItems.
    /// </summary>
    public static class TDUpgradeItemTable
    {
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "upgradeItem");
        private static Dictionary<int, TDUpgradeItem> m_DataCache = new Dictionary<int, TDUpgradeItem>();
        private static List<TDUpgradeItem> m_DataList = new List<TDUpgradeItem>();
        private static Dictionary<int, TDUpgradeItem> m_LvlItems = new Dictionary<int, TDUpgradeItem>();
        private static Dictionary<string, TDUpgradeItem> m_ServerItems = new Dictionary<string, TDUpgradeItem>();

        private static void CompleteRowAdd(TDUpgradeItem tdData)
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
            int[] fieldIndex = dataReader.GetFieldIndex(TDUpgradeItem.GetFieldHeadIndex());
            for (int i = 0; i < rowCount; ++i)
            {
                TDUpgradeItem memberInstance = new TDUpgradeItem();
                memberInstance.ReadRow(dataReader, fieldIndex);
                OnAddRow(memberInstance);
                memberInstance.Reset();
                CompleteRowAdd(memberInstance);
            }
            Log.i(string.Format("Parse Success TDUpgradeItem"));
        }

        /// <summary>
        /// A repeated id is logged and the later row is dropped.
        /// </summary>
        private static void OnAddRow(TDUpgradeItem memberInstance)
        {
            int id = memberInstance.id;
            if (m_DataCache.ContainsKey(id))
            {
                Log.e(string.Format("Invaild,  TDUpgradeItemTable Id already exists {0}", id));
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

        public static List<TDUpgradeItem> dataList
        {
            get { return m_DataList; }
        }

        /// <summary>
        /// An unknown key logs a warning and returns null.
        /// </summary>
        public static TDUpgradeItem GetData(int key)
        {
            if (m_DataCache.ContainsKey(key))
                return m_DataCache[key];
            Log.w(string.Format("Can't find key {0} in TDUpgradeItem", key));
            return null;
        }

        /// <summary>
        /// Indexes the rows by level and by serverId. TableModule calls it once the tables are
        /// loaded, so the lookups below are empty before that.
        /// </summary>
        public static void InitLvlItems()
        {
            m_LvlItems.Clear();
            m_ServerItems.Clear();
            for (int i = 0; i < m_DataList.Count; ++i)
            {
                m_LvlItems[m_DataList[i].level] = m_DataList[i];
                if (!string.IsNullOrEmpty(m_DataList[i].serverId))
                {
                    m_ServerItems[m_DataList[i].serverId] = m_DataList[i];
                }
            }
        }

        /// <summary>
        /// The row of level lvl, or null when there is none (an empty slot's -1, for example).
        /// </summary>
        public static TDUpgradeItem GetLvlItem(int lvl)
        {
            TDUpgradeItem item;
            if (m_LvlItems.TryGetValue(lvl, out item))
            {
                return item;
            }
            return null;
        }

        /// <summary>
        /// The row whose serverId is missionId (newpig_7 gives level 7), or null for any other
        /// mission.
        /// </summary>
        public static TDUpgradeItem GetServerItem(string missionId)
        {
            TDUpgradeItem item;
            if (m_ServerItems.TryGetValue(missionId, out item))
            {
                return item;
            }
            return null;
        }
    }
}
