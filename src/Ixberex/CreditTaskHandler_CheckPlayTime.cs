/*
 * Counts play time for the CheckPlayTime task by starting a repeating 60-second timer on
 * registration. Each tick raises OnCreditTaskTrigger with CheckPlayTime, and the base handler
 * turns that into a one-step increment. The timer is cancelled on unregister, or once the recorder
 * reports that the task is completed.
 */
using Ixberex;
using SydaTia.Game;
using UnityEngine;

namespace Ixberex
{
    public class CreditTaskHandler_CheckPlayTime : CreditTaskHandler
    {
        private int m_PlayTimer = -1;

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Any earlier timer is cleared first, so registering again does not leave two timers
            // running.
            CleanTimer();
            m_PlayTimer = TMonoSingleton<Timer>.S.Post2Really(OnTimerOneMinute, 60f, -1);
        }

        protected override void OnEventTrigger(int key, params object[] args)
        {
            base.OnEventTrigger(key, args);
        }
        protected override void UnRegisterEvent()
        {
            base.UnRegisterEvent();
            CleanTimer();
        }

        void CleanTimer()
        {
            // Only positive ids are cancelled; -1 means that no timer is running.
            if (m_PlayTimer > 0)
            {
                TMonoSingleton<Timer>.S.Cancel(m_PlayTimer);
                m_PlayTimer = -1;
            }
        }
        void OnTimerOneMinute(int count)
        {
            // Once the task is complete, the timer cancels itself instead of triggering further
            // increments.
            if (m_Recorder.completed)
            {
                CleanTimer();
                return;
            }
            TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditTaskTrigger, CreditTaskType.CheckPlayTime);
        }
    }
}
