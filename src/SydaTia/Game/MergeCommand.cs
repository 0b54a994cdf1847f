/*
 * Locks every active Button in the scene until the game raises OnNewMaxLvl, then finishes the
 * step. OnStart saves each button's interactable flag in a dictionary and turns it off. OnFinish
 * unregisters the event, restores each saved flag and clears the dictionary.
 */
using System.Collections.Generic;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class MergeCommand : AbstractGuideCommand
    {
        private Dictionary<Button, bool> m_DicButtonState = new Dictionary<Button, bool>();

        private Button[] m_LstBtn;
        protected override void OnStart()
        {
            m_LstBtn = null;
            TSingleton<EventSystem>.S.Register<EventID>(EventID.OnNewMaxLvl, OnNewMaxLvl);
            // FindObjectsOfType without arguments returns only active objects, so inactive buttons
            // are neither saved nor locked.
            m_LstBtn = GameObject.FindObjectsOfType<Button>();
            for (int i = 0; i < m_LstBtn.Length; i++)
            {
                // Dictionary.Add throws if the button is already a key, so OnFinish must clear the
                // map before the step starts again.
                m_DicButtonState.Add(m_LstBtn[i], m_LstBtn[i].interactable);
                m_LstBtn[i].interactable = false;
            }
        }
        
        
        private void OnNewMaxLvl(int key, params object[] para)
        {
            FinishStep();
        }
        
        protected override void OnFinish(bool forceClean)
        {
            TSingleton<EventSystem>.S.UnRegister<EventID>(EventID.OnNewMaxLvl, OnNewMaxLvl);
            // Uses the array saved in OnStart, so only the buttons locked then are restored.
            for (int i = 0; i < m_LstBtn.Length; i++)
            {
                // The null check skips buttons destroyed since start.
                if (m_DicButtonState.ContainsKey(m_LstBtn[i]) && null != m_LstBtn[i])
                {
                    m_LstBtn[i].interactable = m_DicButtonState[m_LstBtn[i]];
                }
            }
            m_DicButtonState.Clear();
        }
    }
}
