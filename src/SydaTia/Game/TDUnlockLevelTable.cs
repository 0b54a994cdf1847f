using System.Collections.Generic;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// Static cache of the unlock table by id (the highest level reached, from 0). count bounds the
    /// merge, so a merge to level n needs row n.
    /// </summary>
    public static class TDUnlockLevelTable
    {
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "unlockLevel");
        private static Dictionary<int, TDUnlockLevelData> m_DataCache = new Dictionary<int, TDUnlockLevelData>();
        private static List<TDUnlockLevelData> m_DataList = new List<TDUnlockLevelData>();

        private static void CompleteRowAdd(TDUnlockLevelData tdData)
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
            int[] fieldIndex = dataReader.GetFieldIndex(TDUnlockLevelData.GetFieldHeadIndex());
            for (int i = 0; i < rowCount; ++i)
            {
                TDUnlockLevelData memberInstance = new TDUnlockLevelData();
                memberInstance.ReadRow(dataReader, fieldIndex);
                OnAddRow(memberInstance);
                memberInstance.Reset();
                CompleteRowAdd(memberInstance);
            }
            Log.i(string.Format("Parse Success TDUnlockLevelData"));
        }

        /// <summary>
        /// A repeated id is logged and the later row is dropped.
        /// </summary>
        private static void OnAddRow(TDUnlockLevelData memberInstance)
        {
            int id = memberInstance.id;
            if (m_DataCache.ContainsKey(id))
            {
                Log.e(string.Format("Invaild,  TDUnlockLevelTable Id already exists {0}", id));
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

        public static List<TDUnlockLevelData> dataList
        {
            get { return m_DataList; }
        }

        /// <summary>
        /// An unknown key logs a warning and returns null.
        /// </summary>
        public static TDUnlockLevelData GetData(int key)
        {
            if (m_DataCache.ContainsKey(key))
                return m_DataCache[key];
            Log.w(string.Format("Can't find key {0} in TDUnlockLevelData", key));
            return null;
        }
    }
}
