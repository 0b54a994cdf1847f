/*
 * Exit-confirmation tip. It scales in when initialised and listens for the back key; OK quits the
 * app, while the close button, the back button or a back-key press shrink it and return it to the
 * pool through the tips panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;
namespace SydaTia.Game
{
    public class TipsBack : TipsBase
    {

        [SerializeField]
        private Transform m_TrsScale;
        [SerializeField]
        private Button m_BtnOK;
        [SerializeField]
        private Button m_BtnClose;
        [SerializeField]
        private Button m_BtnBack;
        protected override void Awake()
        {
            base.Awake();
            m_BtnOK.onClick.AddListener(() =>
            {
                Application.Quit();
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("tips_back", "quit_app");
            });
            m_BtnClose.onClick.AddListener(() =>
            {
                CloseSelf();
            });
            m_BtnBack.onClick.AddListener(() =>
            {
                CloseSelf();
            });
        }

        public override void Init(TipsMsgPanel TipsMsgPanel, params object[] parm)
        {
            base.Init(TipsMsgPanel, parm);
            SetScaleChange(m_TrsScale, 0, 1);
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("tips_back", "open");
            TSingleton<EventSystem>.S.Register(EngineEventID.BackKeyDown, OnBackKeyDownEvent);
        }

        void OnBackKeyDownEvent(int key, params object[] parms)
        {
            CloseSelf();
        }
        private void CloseSelf()
        {
            // The back-key listener is removed before the shrink starts, so a back press during
            // the 0.25-second tween does not start a second close.
            TSingleton<EventSystem>.S.UnRegister(EngineEventID.BackKeyDown, OnBackKeyDownEvent);
            SetScaleChange(m_TrsScale, 1, 0, () =>
            {
                // Recycling waits for the shrink to finish, so the tip stays visible until it is
                // scaled to zero.
                RecycleSelf();
            });

        }
    }
}
