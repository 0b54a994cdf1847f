/*
 * Turns off the enabled component of every active, enabled Button while waiting for OnItemRecycle.
 * That event finishes the step. OnFinish unregisters the event and turns the same buttons back on.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class RecycleCommand : AbstractGuideCommand
    {
        private Button[] m_LstBtn;
        
        protected override void OnStart()
        {
            TSingleton<EventSystem>.S.Register<EventID>(EventID.OnItemRecycle, OnItemRecycle);
            m_LstBtn = null;
            // The filter keeps only buttons that were enabled, so buttons already off before the
            // step stay off after it.
            m_LstBtn = System.Array.FindAll(GameObject.FindObjectsOfType<Button>(), b => b.enabled);
            for (int i = 0; i < m_LstBtn.Length; i++)
            {
                m_LstBtn[i].enabled = false;
            }
        }
        
        private void OnItemRecycle(int key, params object[] para)
        {
            FinishStep();
        }
        
        protected override void OnFinish(bool forceClean)
        {
            TSingleton<EventSystem>.S.UnRegister<EventID>(EventID.OnItemRecycle, OnItemRecycle);
            // The array check covers a finish without a start, and the per-item check skips
            // buttons destroyed meanwhile.
            if (m_LstBtn != null)
            {
                for (int i = 0; i < m_LstBtn.Length; i++)
                {
                    if (null != m_LstBtn[i])
                    {
                        // Turns on the listed buttons, the ones this step turned off.
                        m_LstBtn[i].enabled = true;
                    }
                }
            }
        }
    }
}
