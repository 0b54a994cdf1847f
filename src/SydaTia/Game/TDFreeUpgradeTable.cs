/*
 * Loads free-upgrade rows from raw table bytes into a static dictionary and a list kept in load
 * order. Rows are keyed by minus_level rather than by an id. GetData therefore takes a minus_level
 * value, and OnAddRow rejects a second row with the same minus_level even when its other fields
 * differ. Parse must run, directly or through Reload, before any lookup finds data.
 */
using System.Collections.Generic;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public static class TDFreeUpgradeTable
    {
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "freeUpgrade");
        private static Dictionary<int, TDFreeUpgrade> m_DataCache = new Dictionary<int, TDFreeUpgrade>();
        private static List<TDFreeUpgrade> m_DataList = new List<TDFreeUpgrade>();
       
        private static void CompleteRowAdd(TDFreeUpgrade tdData)
		{

		}

		public static TDTableMetaData metaData
        {
            get { return m_MetaData; }
        }        
        
        /// <summary>
        /// Clears both collections first, so a reload replaces the old rows. A failure while
        /// reading leaves only the rows read before it.
        /// </summary>
        public static void Parse( byte[] fileData )
        {
			m_DataCache.Clear();
			m_DataList.Clear();
            DataStreamReader dataReader = new DataStreamReader(fileData );
            int rowCount = dataReader.GetRowCount();
            int[] fieldIndex = dataReader.GetFieldIndex(TDFreeUpgrade.GetFieldHeadIndex());
            for (int i = 0; i < rowCount; ++i)
            {
                TDFreeUpgrade memberInstance = new TDFreeUpgrade();
                memberInstance.ReadRow(dataReader, fieldIndex);
                OnAddRow(memberInstance);
                memberInstance.Reset();
                CompleteRowAdd(memberInstance);
            }
            Log.i(string.Format("Parse Success TDFreeUpgrade"));
        }
        
        /// <summary>
        /// The key is minus_level, and that is the value the log message prints. For example, rows
        /// with minus_level 1, 2, 1 store two entries and log the third.
        /// </summary>
        private static void OnAddRow(TDFreeUpgrade memberInstance)
        {
            int id = memberInstance.minus_level;
            if( m_DataCache.ContainsKey( id ) )
            {
                Log.e(string.Format("Invaild,  TDFreeUpgradeTable Id already exists {0}", id));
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
        
        /// <summary>
        /// Returns the live internal list in load order, not a copy.
        /// </summary>
        public static List<TDFreeUpgrade> dataList
        {
            get { return m_DataList; }
        }

        /// <summary>
        /// Looks up by minus_level and returns null with a warning when no row has that value.
        /// </summary>
        public static TDFreeUpgrade GetData(int key)
        {
            if (m_DataCache.ContainsKey(key))
                return m_DataCache[key];
            Log.w(string.Format("Can't find key {0} in TDFreeUpgrade", key));
            return null;
        }
       
    }
}
