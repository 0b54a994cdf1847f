/*
 * Waits for the OnGuidePropertyComplete event and reports true once. Start resets the closed flag,
 * stores the listener and registers the handler with EventSystem; Stop drops the listener and
 * unregisters the handler.
 */
namespace SydaTia.Game
{
    using System;
    using Ixberex;

    /// <summary>
    /// GuidePropertyCompleteTrigger 事件触发器
    /// </summary>
    public class GuidePropertyCompleteTrigger : ITrigger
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
            m_Listener = l;
            // Register and UnRegister pass the same handler, so Stop removes exactly this
            // subscription.
            TSingleton<EventSystem>.S.Register(EventID.OnGuidePropertyComplete, OnEventListerner);
        }

        public void Stop()
        {
            m_Listener = null;
            TSingleton<EventSystem>.S.UnRegister(EventID.OnGuidePropertyComplete, OnEventListerner);
        }

        private void OnEventListerner(int key, params object[] args)
        {
            if (m_Listener == null)
            {
                return;
            }

            m_IsClose = true;
            m_Listener(true, this);
            // The subscription stays until Stop, but with the listener cleared any repeat event
            // returns early.
            m_Listener = null;
        }

        #endregion
    }

}
