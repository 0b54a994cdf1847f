/*
 * Keeps the modules in the order they were added and passes each frame's delta time to every one
 * of them in Update and again in LateUpdate. Application pause and focus changes are sent on the
 * event bus with the new state as the only parameter.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Holds the modules and ticks them; also turns the application's pause and focus into
    /// engine events.
    /// </summary>
    public class GameMgr : TMonoSingleton<GameMgr>
    {
        /// <summary>
        /// The tick order is the order in which AddCom added the modules.
        /// </summary>
        private List<AbstractModule> m_Modules = new List<AbstractModule>();

        public T AddCom<T>() where T : AbstractModule, new()
        {
            T com = new T();
            m_Modules.Add(com);
            // The module is already in the list when Attach runs, so it is ticked from the next
            // Update on.
            com.Attach(this);
            return com;
        }

        private void Update()
        {
            // Iterating a copy lets a module add another module while it is being ticked; the new
            // one is first ticked on the next frame.
            foreach (AbstractModule com in m_Modules.ToArray())
            {
                com.OnComUpdate(Time.deltaTime);
            }
        }

        private void LateUpdate()
        {
            foreach (AbstractModule com in m_Modules.ToArray())
            {
                com.OnComLateUpdate(Time.deltaTime);
            }
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            TSingleton<EventSystem>.S.Send(EngineEventID.OnApplicationPauseChange, pauseStatus);
        }

        private void OnApplicationFocus(bool focusStatus)
        {
            TSingleton<EventSystem>.S.Send(EngineEventID.OnApplicationFocusChange, focusStatus);
        }

        private void OnApplicationQuit()
        {
            isApplicationQuit = true;
        }
    }
}
