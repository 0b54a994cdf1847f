using System;

namespace Ixberex
{
    /// <summary>
    /// One command of a guide step, made by class name from the step row: SetParam gets the row's
    /// params, OnStart runs when the step starts, FinishStep ends the step, and OnFinish runs for
    /// every command of the step when it ends. After that FinishStep does nothing.
    /// </summary>
    public abstract class AbstractGuideCommand
    {
        private Action<AbstractGuideCommand> m_Listener;

        public virtual void SetParam(object[] pv)
        {
        }

        public void StartCommand(Action<AbstractGuideCommand> l)
        {
            m_Listener = l;
            OnStart();
        }

        public void FinishCommand(bool forceClean)
        {
            m_Listener = null;
            OnFinish(forceClean);
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnFinish(bool forceClean)
        {
        }

        protected void FinishStep()
        {
            if (m_Listener != null)
            {
                m_Listener(this);
            }
        }
    }
}
