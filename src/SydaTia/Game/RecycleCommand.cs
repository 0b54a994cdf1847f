using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// Turns off the Button components themselves, not interactable, until an item is recycled.
    /// </summary>
    public class RecycleCommand : AbstractGuideCommand
    {
        private Button[] m_LstBtn;
        
        protected override void OnStart()
        {
            TSingleton<EventSystem>.S.Register<EventID>(EventID.OnItemRecycle, OnItemRecycle);
            m_LstBtn = null;
            m_LstBtn = GameObject.FindObjectsOfType<Button>();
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
            // m_LstBtn is null if the step finishes before OnStart ran.
            if (m_LstBtn != null)
            {
                for (int i = 0; i < m_LstBtn.Length; i++)
                {
                    if (null != m_LstBtn[i])
                    {
                        // Turns on every listed button, including any that were off before the
                        // step.
                        m_LstBtn[i].enabled = true;
                    }
                }
            }
        }
    }
}
