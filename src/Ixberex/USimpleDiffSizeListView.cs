using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// A list whose rows may differ in height; MoveToTarget scrolls the content to a row.
    /// </summary>
    public class USimpleDiffSizeListView : USimpleListView
    {
        /// <summary>
        /// Puts the top of row index at the top of the view: the content moves up by the heights
        /// of the shown rows before it.
        /// </summary>
        public void MoveToTarget(int index)
        {
            float y = 0;
            for (int i = 0; i < index && i < m_Items.Count; i++)
            {
                if (m_Items[i].gameObject.activeSelf)
                {
                    y += m_Items[i].GetComponent<RectTransform>().sizeDelta.y;
                }
            }
            m_Content.anchoredPosition = new Vector2(m_Content.anchoredPosition.x, y);
        }
    }
}
