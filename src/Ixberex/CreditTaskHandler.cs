/*
 * Tracks progress on one credit task by listening for OnCreditTaskTrigger events. RegisterHandler
 * must be called first: it stores the recorder and subscribes, and UnRegisterHandler removes the
 * subscription. Each trigger whose first argument matches the recorder's task type adds to the
 * recorder's current count and then sends OnCreditTaskChecked with the recorder.
 */
using SydaTia.Game;

namespace Ixberex
{
    public class CreditTaskHandler
    {
        protected CreditTaskRecorder m_Recorder;

        /// <summary>
        /// 注册事件
        /// </summary>
        protected virtual void RegisterEvent()
        {
            TSingleton<EventSystem>.S.Register(CreditEventID.OnCreditTaskTrigger, OnEventTrigger);
        }

        protected virtual void UnRegisterEvent()
        {
            TSingleton<EventSystem>.S.UnRegister(CreditEventID.OnCreditTaskTrigger, OnEventTrigger);
        }

        protected virtual void LoadCurrentNum()
        {

        }
        /// <summary>
        /// 监听当前任务类型的事件
        /// </summary>
        /// <param name="key"></param>
        /// <param name="args"></param>
        protected virtual void OnEventTrigger(int key, params object[] args)
        {
            if (args == null || args.Length <= 0)
            {
                return;
            }
            // Types are compared as strings, so both an enum value and its name string will match.
            // This line reads m_Recorder, which RegisterHandler sets before subscribing.
            if (args[0].ToString() == m_Recorder.GetTaskType().ToString())
            {
                // Without a second argument the step is 1. A second argument is parsed as an
                // integer, so arguments (CheckPlayTime, 5) add 5.
                int addNum = 1;
                if (args.Length > 1)
                {
                    addNum = int.Parse(args[1].ToString());
                }
                m_Recorder.AddCurrent(addNum);
                TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditTaskChecked, m_Recorder);
            }
        }

        public void RegisterHandler(CreditTaskRecorder recorder)
        {
            m_Recorder = recorder;
            // The recorder is assigned before subscribing, so this handler's own subscription
            // never sees a null recorder.
            RegisterEvent();
        }

        public void UnRegisterHandler()
        {
            UnRegisterEvent();
        }
    }
}
