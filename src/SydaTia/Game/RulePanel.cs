/*
 * Rules screen that opens with the shared mask panel behind it and closes in two steps: the close
 * button starts the hide animation, and the panel is only closed once that animation finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
    public class RulePanel : AbstractAnimPanel
    {
        //规则说明玩法界面
        [SerializeField]
        private Button m_BtnClose;
        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_BtnClose.onClick.AddListener(OnClickClose);
        }
        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            this.OpenDependPanel(EngineUI.MaskPanel);
        }
        protected override void OnClose()
        {
            base.OnClose();
        }
        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            // Closing here, after the animation, keeps the panel visible until it has finished
            // hiding.
            this.CloseSelfPanel();
        }
        private void OnClickClose()
        {
            this.HideSelfWithAnim();
        }
    }
}
