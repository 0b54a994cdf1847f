using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Rows cloned from the inactive template m_ItemPrefab under m_Content, one per data index,
    /// named Item0, Item1...; the clones are kept and reused, the ones past the count are hidden.
    /// </summary>
    public class USimpleListView : IUListView
    {
        [SerializeField]
        protected GameObject m_ItemPrefab;
        [SerializeField]
        protected RectTransform m_Content;

        protected List<Transform> m_Items = new List<Transform>();
        private Action<Transform, int> m_CellRenderer;

        public override void SetCellRenderer(Action<Transform, int> renderer)
        {
            m_CellRenderer = renderer;
        }

        public override void SetDataCount(int count)
        {
            for (int i = m_Items.Count; i < count; i++)
            {
                GameObject obj = Instantiate(m_ItemPrefab, m_Content);
                obj.name = "Item" + i;
                m_Items.Add(obj.transform);
            }
            for (int i = 0; i < m_Items.Count; i++)
            {
                m_Items[i].gameObject.SetActive(i < count);
            }
            if (m_CellRenderer == null)
            {
                return;
            }
            for (int i = 0; i < count; i++)
            {
                m_CellRenderer(m_Items[i], i);
            }
        }
    }
}
