/*
 * Trigger that reports true once when OnEventListerner runs with a listener set. Start resets the
 * flag and stores the listener, and Stop drops it.
 */
namespace SydaTia.Game
{
    using System;
    using Ixberex;

    /// <summary>
    /// MoveEnableTrigger
    /// </summary>
    public class MoveEnableTrigger : ITrigger
    {
        #region ITrigger

        private bool m_IsClose= false;
        protected Action<bool, ITrigger> m_Listener;

        public bool isReady
        {
            get { return m_IsClose; }
        }

        public void SetParam(object[] param)
        {

        }

        public void Start(Action<bool, ITrigger> l)
        {
            m_IsClose = false;
            // No event is registered here, so readiness changes only through a direct
            // OnEventListerner call.
            m_Listener = l;
        }

        public void Stop()
        {
            m_Listener = null;
        }

        private void OnEventListerner(int key, params object[] args)
        {
            if (m_Listener == null)
            {
                return;
            }

            m_IsClose = true;
            m_Listener(true, this);
            m_Listener = null;
        }

        #endregion
    }

}
