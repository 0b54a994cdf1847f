/*
 * Entry panel whose one button opens the credit main panel on top; opening the panel itself does
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
    public class CreditTopEntryPanel : AbstractPanel
    {
        [SerializeField] private Button m_BtnEnter;

        protected override void OnUIInit()
        {
            m_BtnEnter.onClick.AddListener(OnClickEnter);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            
        }

        private void OnClickEnter()
        {
            UIMgr.S.OpenTopPanel(CreditUI.CreditMainPanel);
        }
    }
}
