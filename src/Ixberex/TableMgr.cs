using System;
using System.Collections;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Reads table files from Resources/Table as a coroutine, one table a frame, and hands each
    /// file's bytes to its parse method.
    /// </summary>
    public class TableMgr : TSingleton<TableMgr>
    {
        public IEnumerator PreReadAll(Action onFinish)
        {
            return ReadAll(TableConfig.preLoadTableArray, onFinish);
        }

        /// <summary>
        /// A missing file is logged and skipped; onFinish runs after the last table either way.
        /// </summary>
        public IEnumerator ReadAll(TDTableMetaData[] tables, Action onFinish)
        {
            for (int i = 0; i < tables.Length; ++i)
            {
                string tableName = tables[i].tableName;
                TextAsset asset = Resources.Load<TextAsset>("Table/" + tableName);
                if (asset == null)
                {
                    Log.e(string.Format("Table file not found: Table/{0}", tableName));
                }
                else
                {
                    tables[i].parse(asset.bytes);
                    Log.i(string.Format("Table parsed: {0}", tableName));
                }
                yield return null;
            }

            if (onFinish != null)
            {
                onFinish();
            }
        }
    }
}
