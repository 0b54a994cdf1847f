/*
 * Guide reward popup. Each opening shows the mask panel, reads the reward from args[1], displays
 * it, plays a sound and adds it to the player's gas right away. The close button starts the hide
 * animation, hide completion closes the panel, and OnClose sends OnGuidePropertyComplete.
 */
namespace SydaTia.Game
{
    using Ixberex;
    using TaurusXAdSdk.Api;
    using UnityEngine;
    using UnityEngine.UI;

    public class GuidePropertyPanel : AbstractAnimPanel
    {
        [SerializeField]
        private Image m_ImgIcon;
        [SerializeField]
        private Text m_TxtMainValue;
        [SerializeField]
        private Button m_BtnClose;

        #region Lifecycle
        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_BtnClose.onClick.AddListener(OnClickClose);

        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            OpenDependPanel<EngineUI>(EngineUI.MaskPanel);
            DealWithArgs(args);
        }

        private void DealWithArgs(params object[] args)
        {
            if (args != null && args.Length > 1)
            {              
                // args[0] is not read. The reward is credited when the panel opens, not when it
                // closes, and is credited again on every opening that carries a reward.
                BigInteger reward = new BigInteger(args[1].ToString());
                string value = BigIntToShortHelper.BigToShortString(reward);
                m_TxtMainValue.text = string.Format("获得{0}元宝!", value);
                TMonoSingleton<AudioMgr>.S.PlaySound("mergeNew");
                PlayerInfoMgr.AddGas(reward);
            }         
        }

        protected override void OnClose()
        {
            base.OnClose();          
            // The completion event is sent on every close, including openings that had no reward
            // arguments.
            TSingleton<EventSystem>.S.Send(EventID.OnGuidePropertyComplete);
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }

        private void OnClickClose()
        {
            HideSelfWithAnim();
        }

        #endregion

        #region Main Functions
        #endregion


        #region Private
        #endregion
        #region Properties
        #endregion
    }

}
