/*
 * Quit prompt like TipsBack, without a close button. It pops in when initialised and listens for
 * the back key; OK quits the app, while the back button or a back-key press shrink it and then
 * return it to the pool.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;
namespace SydaTia.Game
{
    public class TipsNetCheck : TipsBase
    {

        [SerializeField]
        private Transform m_TrsScale;
        [SerializeField]
        private Button m_BtnOK;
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
            // Unregistering first means a back press during the shrink no longer reaches this tip.
            TSingleton<EventSystem>.S.UnRegister(EngineEventID.BackKeyDown, OnBackKeyDownEvent);
            SetScaleChange(m_TrsScale, 1, 0, () =>
            {
                // Recycling only after the tween keeps the tip on screen until it has shrunk away.
                RecycleSelf();
            });

        }
    }
}
