/*
 * Shows the latest floating notice and closes itself after a fixed delay; a newer notice restarts
 * that delay.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
    /// <summary>
    /// Shows the latest FloatMessage and closes itself SHOW_TIME seconds after it.
    /// </summary>
    public class FloatMessagePanel : AbstractPanel
    {
        private const float SHOW_TIME = 2f;

        [SerializeField]
        private Text m_TxtMsg;

        /// <summary>
        /// The id of the pending close timer; -1 while none has been posted.
        /// </summary>
        private int m_TimerId = -1;

        public override int sortIndex
        {
            get { return 20000000; }
        }

        protected override void OnPanelOpen(params object[] args)
        {
            m_TxtMsg.text = args.Length > 0 ? args[0].ToString() : "";
            // The earlier close timer is cancelled first, so a second message shown 1.5 s after
            // the first still stays the full 2 s.
            TMonoSingleton<Timer>.S.Cancel(m_TimerId);
            m_TimerId = TMonoSingleton<Timer>.S.Post2Really(count => CloseSelfPanel(), SHOW_TIME);
        }

        protected override void OnClose()
        {
            // Cancelling here keeps an old timer from closing the panel when it is next opened.
            TMonoSingleton<Timer>.S.Cancel(m_TimerId);
            m_TimerId = -1;
        }
    }
}
