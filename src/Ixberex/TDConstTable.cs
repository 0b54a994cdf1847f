using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Static cache of the const table by id; InitArrays lays the values out by enum value for
    /// QueryString.
    /// </summary>
    public static class TDConstTable
    {
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "const");
        private static Dictionary<int, TDConst> m_DataCache = new Dictionary<int, TDConst>();
        private static List<TDConst> m_DataList = new List<TDConst>();
        private static string[] m_ConstArray;

        private static void CompleteRowAdd(TDConst tdData)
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
            int[] fieldIndex = dataReader.GetFieldIndex(TDConst.GetFieldHeadIndex());
            for (int i = 0; i < rowCount; ++i)
            {
                TDConst memberInstance = new TDConst();
                memberInstance.ReadRow(dataReader, fieldIndex);
                OnAddRow(memberInstance);
                memberInstance.Reset();
                CompleteRowAdd(memberInstance);
            }
            Log.i(string.Format("Parse Success TDConst"));
        }

        /// <summary>
        /// A repeated id is logged and the later row is dropped.
        /// </summary>
        private static void OnAddRow(TDConst memberInstance)
        {
            int id = memberInstance.id;
            if (m_DataCache.ContainsKey(id))
            {
                Log.e(string.Format("Invaild,  TDConstTable Id already exists {0}", id));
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

        public static List<TDConst> dataList
        {
            get { return m_DataList; }
        }

        /// <summary>
        /// An unknown key logs a warning and returns null.
        /// </summary>
        public static TDConst GetData(int key)
        {
            if (m_DataCache.ContainsKey(key))
                return m_DataCache[key];
            Log.w(string.Format("Can't find key {0} in TDConst", key));
            return null;
        }

        /// <summary>
        /// Puts the value of each row whose key names a value of enumType at the index of that
        /// value. Rows with other keys are left out; values with no row stay null.
        /// </summary>
        public static void InitArrays(Type enumType)
        {
            int max = -1;
            foreach (object v in Enum.GetValues(enumType))
            {
                max = Math.Max(max, Convert.ToInt32(v));
            }
            m_ConstArray = new string[max + 1];
            for (int i = 0; i < m_DataList.Count; ++i)
            {
                if (Enum.IsDefined(enumType, m_DataList[i].key))
                {
                    m_ConstArray[Convert.ToInt32(Enum.Parse(enumType, m_DataList[i].key))] = m_DataList[i].value;
                }
            }
        }

        public static string QueryString<T>(T key, string defaultValue = "") where T : IConvertible
        {
            return QueryString<T>(key.ToInt32(null), defaultValue);
        }

        /// <summary>
        /// key is the int value of a T const. A const with no value, or asked before InitArrays,
        /// gives defaultValue.
        /// </summary>
        public static string QueryString<T>(int key, string defaultValue = "") where T : IConvertible
        {
            if (m_ConstArray == null || key < 0 || key >= m_ConstArray.Length || string.IsNullOrEmpty(m_ConstArray[key]))
            {
                return defaultValue;
            }
            return m_ConstArray[key];
        }
    }
}
