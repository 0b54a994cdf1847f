/*
 * Trigger whose isReady is fixed at false. Start stores the listener and evaluates at once, so the
 * listener hears false synchronously and stays attached until Stop.
 */
namespace SydaTia.Game
{
    using System;
    using Ixberex;

    /// <summary>
    /// ExpMax 触发器
    /// </summary>
    public class ExpMaxTrigger : ITrigger
    {
        #region ITrigger

        protected Action<bool, ITrigger> m_Listener;

        public bool isReady
        {
            get { return false; }
        }

        public void SetParam(object[] param)
        {
        }

        public void Start(Action<bool, ITrigger> l)
        {
            m_Listener = l;
            // The handler does not read the key argument, and no event is registered, so this call
            // is the only evaluation per Start.
            OnEventListerner(0);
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

            if (isReady)
            {
                m_Listener(true, this);
                m_Listener = null;
            }
            else
            {
                m_Listener(false, this);
            }
        }
        #endregion
    }

}
