/*
 * Loads wheel-activity rows from raw table bytes into three views: an id lookup, a load-order list
 * and a grouping by each row's type value. Parse clears all three, reads every row and stores it
 * by id through OnAddRow. CompleteRowAdd then appends the row to the group for its type.
 * GetRewardsByLevel returns one such group, using the level argument as a type value, while
 * GetData, dataList and count serve the id-based views.
 */
using System.Collections.Generic;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public static class TDWheelActivityTable
    {
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "WheelActivity");
        private static Dictionary<int, TDWheelActivity> m_DataCache = new Dictionary<int, TDWheelActivity>();
        private static List<TDWheelActivity> m_DataList = new List<TDWheelActivity>();
        /// <summary>
        /// Maps each type value to its rows in load order. It is filled only by CompleteRowAdd and
        /// emptied by Parse.
        /// </summary>
        private static Dictionary<int, List<TDWheelActivity>> rewards = new Dictionary<int, List<TDWheelActivity>>();

        /// <summary>
        /// Creates the group list on the first row of a type, then appends to it. For example, rows
        /// of type 1, 2, 1 give two groups, and the type 1 group holds two rows.
        /// </summary>
        private static void CompleteRowAdd(TDWheelActivity tdData)
        {
            int type = tdData.type;
            List<TDWheelActivity> lst;
            if (!rewards.TryGetValue(type, out lst))
            {
                lst = new List<TDWheelActivity>();
                rewards.Add(type, lst);
            }
            lst.Add(tdData);
        }

        /// <summary>
        /// Returns the live internal group, not a copy, or null when no row has that type.
        /// </summary>
        public static List<TDWheelActivity> GetRewardsByLevel(int level)
        {
            List<TDWheelActivity> r;
            if (rewards.TryGetValue(level, out r)) return r;
            return null;
        }

        public static TDTableMetaData metaData
        {
            get { return m_MetaData; }
        }
        
        /// <summary>
        /// All three collections are cleared together, so a reload leaves no old groups behind.
        /// </summary>
        public static void Parse( byte[] fileData )
        {
            m_DataCache.Clear();
            m_DataList.Clear();
            rewards.Clear();
            DataStreamReader dataReader = new DataStreamReader(fileData );
            int rowCount = dataReader.GetRowCount();
            int[] fieldIndex = dataReader.GetFieldIndex(TDWheelActivity.GetFieldHeadIndex());
            for (int i = 0; i < rowCount; ++i)
            {
                TDWheelActivity memberInstance = new TDWheelActivity();
                memberInstance.ReadRow(dataReader, fieldIndex);
                OnAddRow(memberInstance);
                memberInstance.Reset();
                // CompleteRowAdd runs whether or not OnAddRow stored the row. A row with a
                // duplicate id is therefore left out of the id lookup and the list but still added
                // to its type group.
                CompleteRowAdd(memberInstance);
            }
            Log.i(string.Format("Parse Success TDWheelActivity"));
        }
        
        private static void OnAddRow(TDWheelActivity memberInstance)
        {
            int id = memberInstance.id;
            if( m_DataCache.ContainsKey( id ) )
            {
                Log.e(string.Format("Invaild,  TDWheelActivityTable Id already exists {0}", id));
                return;
            }
            m_DataCache.Add(id, memberInstance);
            m_DataList.Add(memberInstance);
        }

        public static void Reload(byte[] fileData)
        {
            Parse( fileData );
        }
        
        public static int count
        {
            get { return m_DataCache.Count; }
        }
        
        public static List<TDWheelActivity> dataList
        {
            get { return m_DataList; }
        }

        /// <summary>
        /// Returns null with a warning for an unknown id.
        /// </summary>
        public static TDWheelActivity GetData(int key)
        {
            if (m_DataCache.ContainsKey(key))
                return m_DataCache[key];
            Log.w(string.Format("Can't find key {0} in TDWheelActivity", key));
            return null;
        }
       
    }
}
