/*
 * Base for task list groups: holds the item template, scroll view and cloned items, and redraws or
 * destroys those clones. Subclasses clone the template and then call InitItems, which stores the
 * panel that UpdateItems needs and hides the template.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
    public class CreditTaskGroupBase : MonoBehaviour
    {
        [SerializeField]
        protected CreditTaskItemBase m_ItemBase;
        [SerializeField]
        protected ScrollRect m_Scroll;

        protected List<GameObject> m_ObjItems = new List<GameObject>();

        protected AbstractPanel m_HoldingPanel;

        public virtual void InitItems(AbstractPanel panel)
        {
            m_HoldingPanel = panel;
            m_ItemBase.gameObject.SetActive(false);
        }

        public void ClearItems()
        {
            // Destroys clones only; the hidden template stays.
            m_ObjItems.ForEach(p => Destroy(p));
            m_ObjItems.Clear();
        }

        protected void UpdateItems(int key = 0, params object[] args)
        {
            for (int i = 0; i < m_ObjItems.Count; i++)
            {
                m_ObjItems[i].GetComponent<CreditTaskItemBase>().UpdateItem(m_HoldingPanel, i);
            }
        }
    }
}
