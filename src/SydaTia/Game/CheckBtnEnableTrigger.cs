/*
 * Reports a one-shot true to its listener. Start stores the callback and clears the ready flag.
 * OnTriggerStart, if a listener is present, sets the flag, calls the listener with true and drops
 * it.
 */
namespace SydaTia.Game
{
    using System;
    using Ixberex;

    /// <summary>
    /// 检查按钮是否可以点击
    /// </summary>
    public class CheckBtnEnableTrigger : ITrigger
    {
        #region ITrigger

        private Action<bool, ITrigger> m_Listener;
        private bool m_IsBtnEnable = false;
        public bool isReady
        {
            get
            {
                return m_IsBtnEnable;
            }
        }

        public void SetParam(object[] param)
        {

        }

        public void Start(Action<bool, ITrigger> l)
        {
            m_Listener = l;
            m_IsBtnEnable = false;
        }

        public void Stop()
        {
            m_Listener = null;
        }

        private void OnTriggerStart(int key, params object[] param)
        {
            if (m_Listener == null)
            {
                return;
            }
            m_IsBtnEnable = true;
            m_Listener(true, this);
            // Dropping the listener makes later calls return early until Start runs again.
            m_Listener = null;
        }

        #endregion
    }

}
