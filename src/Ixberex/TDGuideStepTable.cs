using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Static cache of the guide step table by id, also grouped by guide in step order.
    /// </summary>
    public static class TDGuideStepTable
    {
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "guideStep");
        private static Dictionary<int, TDGuideStep> m_DataCache = new Dictionary<int, TDGuideStep>();
        private static List<TDGuideStep> m_DataList = new List<TDGuideStep>();
        private static Dictionary<int, List<TDGuideStep>> m_GuideSteps = new Dictionary<int, List<TDGuideStep>>();

        private static void CompleteRowAdd(TDGuideStep tdData)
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
            int[] fieldIndex = dataReader.GetFieldIndex(TDGuideStep.GetFieldHeadIndex());
            for (int i = 0; i < rowCount; ++i)
            {
                TDGuideStep memberInstance = new TDGuideStep();
                memberInstance.ReadRow(dataReader, fieldIndex);
                OnAddRow(memberInstance);
                memberInstance.Reset();
                CompleteRowAdd(memberInstance);
            }
            m_GuideSteps.Clear();
            for (int i = 0; i < m_DataList.Count; ++i)
            {
                AddGuideStep(m_DataList[i]);
            }
            Log.i(string.Format("Parse Success TDGuideStep"));
        }

        /// <summary>
        /// A repeated id is logged and the later row is dropped.
        /// </summary>
        private static void OnAddRow(TDGuideStep memberInstance)
        {
            int id = memberInstance.id;
            if (m_DataCache.ContainsKey(id))
            {
                Log.e(string.Format("Invaild,  TDGuideStepTable Id already exists {0}", id));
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

        public static List<TDGuideStep> dataList
        {
            get { return m_DataList; }
        }

        /// <summary>
        /// An unknown key logs a warning and returns null.
        /// </summary>
        public static TDGuideStep GetData(int key)
        {
            if (m_DataCache.ContainsKey(key))
                return m_DataCache[key];
            Log.w(string.Format("Can't find key {0} in TDGuideStep", key));
            return null;
        }

        /// <summary>
        /// Keeps each guide's list sorted by stepIndex; equal indexes stay in file order.
        /// </summary>
        private static void AddGuideStep(TDGuideStep step)
        {
            List<TDGuideStep> steps;
            if (!m_GuideSteps.TryGetValue(step.guideId, out steps))
            {
                steps = new List<TDGuideStep>();
                m_GuideSteps.Add(step.guideId, steps);
            }
            int pos = steps.Count;
            while (pos > 0 && steps[pos - 1].stepIndex > step.stepIndex)
            {
                --pos;
            }
            steps.Insert(pos, step);
        }

        /// <summary>
        /// The steps of guideId in step order (the stored list, not a copy), or null when the
        /// guide has no step.
        /// </summary>
        public static List<TDGuideStep> GetGuideSteps(int guideId)
        {
            List<TDGuideStep> steps;
            if (m_GuideSteps.TryGetValue(guideId, out steps))
            {
                return steps;
            }
            return null;
        }
    }
}
