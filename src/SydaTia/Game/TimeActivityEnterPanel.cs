/*
 * Decides each frame whether the time activity's rocket can be launched. It can when
 * TimeActivityModule puts the clock inside a window and no flight has happened in that window
 * today. The start button is enabled only then; otherwise the panel shows the time left to the
 * next window. Starting checks again, records an analytics event, opens the play panel and closes
 * this one.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// Entry of the time activity: the rocket can be launched once in each time window, otherwise
    /// the panel counts down to the next window.
    /// </summary>
    public class TimeActivityEnterPanel : AbstractPanel
    {
        [SerializeField]
        private Button m_BtnClose;

        [SerializeField]
        private Button m_BtnStart;

        [SerializeField]
        private Text m_TxtRemain;

        protected override void OnUIInit()
        {
            m_BtnClose.onClick.AddListener(CloseSelfPanel);
            m_BtnStart.onClick.AddListener(OnClickStart);
        }

        protected override void OnOpen()
        {
            UpdateState();
        }

        /// <summary>
        /// Refreshing every frame keeps the button and countdown current while the panel is open;
        /// the countdown only moves as often as the module's Tick updates GetRemainTime.
        /// </summary>
        private void Update()
        {
            UpdateState();
        }

        private bool CanLaunch()
        {
            TimeActivityModule module = ActivityModuleMgr.S.TimeActivityModule();
            // The && order matters: GetCurrentTimeControl is null between windows and
            // IsGetInCurrentTime calls IsBetween on it, so it runs only once IsBetweenTimeControl
            // is true.
            return module.IsBetweenTimeControl() && !module.IsGetInCurrentTime(module.GetCurrentTimeControl());
        }

        private void UpdateState()
        {
            bool canLaunch = CanLaunch();
            m_BtnStart.interactable = canLaunch;
            m_TxtRemain.text = canLaunch ? "" : string.Format("{0}后开启", DateFormatHelper.FormatTime((int)ActivityModuleMgr.S.TimeActivityModule().GetRemainTime()));
        }

        private void OnClickStart()
        {
            // Checked again because the window or the last flight time may have changed since the
            // frame that enabled the button.
            if (!CanLaunch())
            {
                TSingleton<FloatMessage>.S.ShowMsg("本时段已发射,请等待下个时段");
                return;
            }
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("time_open", "by_enter_panel");
            TMonoSingleton<UIMgr>.S.OpenPanel<TimeActUIID>(TimeActUIID.PlayPanel);
            CloseSelfPanel();
        }

        public override BackKeyCodeResult OnBackKeyDown()
        {
            CloseSelfPanel();
            return BackKeyCodeResult.PROCESS_AND_BLOCK;
        }
    }
}
