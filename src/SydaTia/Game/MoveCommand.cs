/*
 * Disables every active Button while the step runs and restores their saved interactable flags at
 * finish. OnStart records each flag in a dictionary before turning it off.
 */
using System.Collections.Generic;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class MoveCommand : AbstractGuideCommand
    {
        private Dictionary<Button, bool> m_DicButtonState = new Dictionary<Button, bool>();

        protected override void OnStart()
        {
            Button[] lst = GameObject.FindObjectsOfType<Button>();
            for (int i = 0; i < lst.Length; i++)
            {
                m_DicButtonState.Add(lst[i], lst[i].interactable);
                lst[i].interactable = false;
            }
        }

        /// <summary>
        /// Ends the step; its (int, params object[]) shape matches the event handlers the other
        /// commands register.
        /// </summary>
        private void LoadShootTowerGuide(int key, params object[] para)
        {
            FinishStep();
        }

        protected override void OnFinish(bool forceClean)
        {
            // The scene is searched again here. Buttons created during the step have no saved
            // entry and are left alone, and buttons gone since start are not visited.
            Button[] lst = GameObject.FindObjectsOfType<Button>();
            for (int i = 0; i < lst.Length; i++)
            {
                if (m_DicButtonState.ContainsKey(lst[i]))
                {
                    lst[i].interactable = m_DicButtonState[lst[i]];
                }
            }
            m_DicButtonState.Clear();
        }
    }
}
