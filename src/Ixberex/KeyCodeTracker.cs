using System;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// The back key: listeners of BackKeyDown take it first, then the open panels from the top
    /// down until one blocks it; when none does, the default listener runs.
    /// </summary>
    public class KeyCodeTracker
    {
        private Action m_DefaultProcessListener;

        public void SetDefaultProcessListener(Action listener)
        {
            m_DefaultProcessListener = listener;
        }

        public void LateUpdate()
        {
            if (!Input.GetKeyDown(KeyCode.Escape))
            {
                return;
            }
            if (TSingleton<EventSystem>.S.Send(EngineEventID.BackKeyDown))
            {
                return;
            }
            foreach (AbstractPanel panel in TMonoSingleton<UIMgr>.S.GetOpenPanels())
            {
                if (panel.OnBackKeyDown() == BackKeyCodeResult.PROCESS_AND_BLOCK)
                {
                    return;
                }
            }
            if (m_DefaultProcessListener != null)
            {
                m_DefaultProcessListener();
            }
        }
    }
}
