/*
 * Loads wheel-activity reward rows from raw table bytes into a static dictionary keyed by id and a
 * list kept in load order. Parse clears both, gets a column map built from the row class's header
 * map, then reads each row and stores it through OnAddRow. GetData, dataList and count return data
 * only after Parse or Reload has run.
 */
using System.Collections.Generic;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public static class TDWheelActivityRewardTable
    {
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "WheelActivityReward");
        private static Dictionary<int, TDWheelActivityReward> m_DataCache = new Dictionary<int, TDWheelActivityReward>();
        private static List<TDWheelActivityReward> m_DataList = new List<TDWheelActivityReward>();
       
        private static void CompleteRowAdd(TDWheelActivityReward tdData)
		{

		}

		public static TDTableMetaData metaData
        {
            get { return m_MetaData; }
        }        
        
        /// <summary>
        /// Clearing first makes Reload a full replacement. A failure while reading leaves just the
        /// rows read before it.
        /// </summary>
        public static void Parse( byte[] fileData )
        {
			m_DataCache.Clear();
			m_DataList.Clear();
            DataStreamReader dataReader = new DataStreamReader(fileData );
            int rowCount = dataReader.GetRowCount();
            int[] fieldIndex = dataReader.GetFieldIndex(TDWheelActivityReward.GetFieldHeadIndex());
            for (int i = 0; i < rowCount; ++i)
            {
                TDWheelActivityReward memberInstance = new TDWheelActivityReward();
                memberInstance.ReadRow(dataReader, fieldIndex);
                OnAddRow(memberInstance);
                memberInstance.Reset();
                CompleteRowAdd(memberInstance);
            }
            Log.i(string.Format("Parse Success TDWheelActivityReward"));
        }
        
        /// <summary>
        /// The first row with a given id is kept, and later duplicates are logged and skipped; for
        /// example, ids 3, 4, 3 give a count of 2.
        /// </summary>
        private static void OnAddRow(TDWheelActivityReward memberInstance)
        {
            int id = memberInstance.id;
            if( m_DataCache.ContainsKey( id ) )
            {
                Log.e(string.Format("Invaild,  TDWheelActivityRewardTable Id already exists {0}", id));
                return;
            }
            m_DataCache.Add(id, memberInstance);
            m_DataList.Add(memberInstance);
        }

        public static void Reload(byte[] fileData)
        {
            Parse( fileData );
        }
        
        /// <summary>
        /// Counts the dictionary, which OnAddRow fills together with the list, so both sizes agree.
        /// </summary>
        public static int count
        {
            get { return m_DataCache.Count; }
        }
        
        /// <summary>
        /// Returns the live list, not a copy.
        /// </summary>
        public static List<TDWheelActivityReward> dataList
        {
            get { return m_DataList; }
        }

        /// <summary>
        /// Returns null with a warning when the id was never loaded.
        /// </summary>
        public static TDWheelActivityReward GetData(int key)
        {
            if (m_DataCache.ContainsKey(key))
                return m_DataCache[key];
            Log.w(string.Format("Can't find key {0} in TDWheelActivityReward", key));
            return null;
        }
       
    }
}
