/*
 * Listens for OnTaskAdd while started. Start stores the listener and registers the handler, and
 * Stop unregisters it. Every event reports false because isReady is fixed at false, so the
 * listener stays attached.
 */
using Ixberex;
using System;

namespace SydaTia.Game
{
    /// <summary>
    /// 任务开始触发器
    /// </summary>
    public class TaskStartTrigger : ITrigger
    {
        private int m_NeedTaskId;

        #region ITrigger

        protected Action<bool, ITrigger> m_Listener;

        public bool isReady
        {
            get { return false; }
        }

        public void SetParam(object[] param)
        {
            // The first parameter is read through ToString and int.Parse, so an int or a numeric
            // string both work; a missing or non-numeric first entry throws.
            m_NeedTaskId = int.Parse(param[0].ToString());
        }

        public void Start(Action<bool, ITrigger> l)
        {
            m_Listener = l;
            TSingleton<EventSystem>.S.Register(EventID.OnTaskAdd, OnEventListerner);
        }

        public void Stop()
        {
            m_Listener = null;
            TSingleton<EventSystem>.S.UnRegister(EventID.OnTaskAdd, OnEventListerner);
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
