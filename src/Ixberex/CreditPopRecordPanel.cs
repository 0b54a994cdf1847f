/*
 * Record pop-up that opens the mask panel as a dependency when shown and closes itself when its
 * back button is pressed.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
    public class CreditPopRecordPanel : AbstractPanel
    {
        [SerializeField] private Button m_BtnBack;
        
        protected override void OnUIInit()
        {
            m_BtnBack.onClick.AddListener(OnClickBack);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            OpenDependPanel<EngineUI>(EngineUI.MaskPanel);
        }

        private void OnClickBack()
        {
            CloseSelfPanel();
        }
    }
}
