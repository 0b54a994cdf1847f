/*
 * Loads draw-rule rows from raw table bytes into a static lookup keyed by id and a list kept in
 * load order. Parse clears both collections, asks the reader for a column map, then builds one
 * TDDrawRule per row and hands it to OnAddRow. GetData, dataList and count read the result, so
 * they find nothing until Parse or Reload has run.
 */
using System.Collections.Generic;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public static class TDDrawRuleTable
    {
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "drawRule");
        /// <summary>
        /// Only OnAddRow adds to this and to m_DataList, always together, and Parse clears both, so
        /// the two always hold the same rows.
        /// </summary>
        private static Dictionary<int, TDDrawRule> m_DataCache = new Dictionary<int, TDDrawRule>();
        private static List<TDDrawRule> m_DataList = new List<TDDrawRule>();
       
        private static void CompleteRowAdd(TDDrawRule tdData)
		{

		}

		public static TDTableMetaData metaData
        {
            get { return m_MetaData; }
        }        
        
        /// <summary>
        /// The collections are cleared before reading, so a reload replaces rows rather than
        /// merging them. If reading throws partway, the table keeps only the rows read so far.
        /// </summary>
        public static void Parse( byte[] fileData )
        {
			m_DataCache.Clear();
			m_DataList.Clear();
            DataStreamReader dataReader = new DataStreamReader(fileData );
            int rowCount = dataReader.GetRowCount();
            int[] fieldIndex = dataReader.GetFieldIndex(TDDrawRule.GetFieldHeadIndex());
            for (int i = 0; i < rowCount; ++i)
            {
                TDDrawRule memberInstance = new TDDrawRule();
                memberInstance.ReadRow(dataReader, fieldIndex);
                OnAddRow(memberInstance);
                memberInstance.Reset();
                CompleteRowAdd(memberInstance);
            }
            Log.i(string.Format("Parse Success TDDrawRule"));
        }
        
        /// <summary>
        /// A row whose id is already stored is logged and dropped, so the first row with that id
        /// wins; for example, ids 5, 7, 5 leave two entries.
        /// </summary>
        private static void OnAddRow(TDDrawRule memberInstance)
        {
            int id = memberInstance.id;
            if( m_DataCache.ContainsKey( id ) )
            {
                Log.e(string.Format("Invaild,  TDDrawRuleTable Id already exists {0}", id));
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
        /// Returns the live internal list, not a copy, so a caller's changes alter the table
        /// itself.
        /// </summary>
        public static List<TDDrawRule> dataList
        {
            get { return m_DataList; }
        }

        /// <summary>
        /// Returns null, with a warning, for an id that was not loaded.
        /// </summary>
        public static TDDrawRule GetData(int key)
        {
            if (m_DataCache.ContainsKey(key))
                return m_DataCache[key];
            Log.w(string.Format("Can't find key {0} in TDDrawRule", key));
            return null;
        }
       
    }
}
