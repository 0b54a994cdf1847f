/*
 * Collects the sign-in item views under this object and refreshes each one with its index, first
 * on init and then on every sign event.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
    public class CreditSignContainer : MonoBehaviour
    {
        private CreditSignItemBase[] m_SignViews;
        private AbstractPanel m_HoldingPanel;
        private int m_SignId;

        public void InitItems(AbstractPanel panel)
        {
            m_HoldingPanel = panel;
            m_SignViews = GetComponentsInChildren<CreditSignItemBase>();
            // The handler is registered through the owning panel rather than by this component.
            panel.RegisterEvent<CreditEventID>(CreditEventID.OnCreditDoSign, UpdateItems);
            UpdateItems(0);
        }

        private void UpdateItems(int key, params object[] args)
        {
            for (int i = 0; i < m_SignViews.Length; i++)
            {
                m_SignViews[i].SetView(i);
            }
        }
    }
}
