/*
 * Confirmation shown when the player backs out of the activity panel. It tells the player how many
 * chances to collect pieces remain today, then either closes both panels or returns to the
 * activity.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Ixberex;
using UnityEngine.EventSystems;

namespace SydaTia.Game
{
    public class WheelActivityExitPanel : AbstractAnimPanel
    {
        [SerializeField]
        private Text m_TxtTitle;

        [SerializeField]
        private Button m_BtnClose;

        [SerializeField]
        private Button m_BtnContinue;

        protected override void OnUIInit()
        {
            m_BtnClose.onClick.AddListener(OnClickClose);
            m_BtnContinue.onClick.AddListener(OnClickContinue);
        }
        protected override void OnOpen()
        {
            // The remaining count is drawn larger and in red through rich-text size and color
            // tags.
            m_TxtTitle.text = string.Format("今天还有<size=45><color=#EC604E>{0}</color></size>次机会集齐碎片哦",
                DataClassHandler<ActivityData>.data.wheelActivityData.GetRemainCount());
        }
        /// <summary>
        /// Closes the activity panel as well as itself, then opens the full-screen mix view panel
        /// only when that ad is ready.
        /// </summary>
        private void OnClickClose()
        {
            TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(WheelActUIID.ActivityPanel);
            CloseSelfPanel();
            if (GameExtensions.IsMixViewAdReady("FullscreenMixView"))
            {
                TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.FullMixviewPanel);
            }
        }
        private void OnClickContinue()
        {
            CloseSelfPanel();
        }
        /// <summary>
        /// The back key is swallowed, so the player must pick one of the two buttons.
        /// </summary>
        public override BackKeyCodeResult OnBackKeyDown()
        {
            return BackKeyCodeResult.PROCESS_AND_BLOCK;
        }
    }
}
