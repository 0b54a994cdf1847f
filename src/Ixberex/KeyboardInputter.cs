/*
 * Registered monitors are polled each LateUpdate and fire their down and up listeners in
 * registration order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Calls the listeners of each monitored key when it goes down and when it comes up.
    /// </summary>
    public class KeyboardInputter : IInputter
    {
        /// <summary>
        /// One registration: a key and the actions for its press and release; either action may be
        /// null.
        /// </summary>
        private class KeyCodeMonitor
        {
            public KeyCode code;
            public Action onDown;
            public Action onUp;
        }

        private List<KeyCodeMonitor> m_Monitors = new List<KeyCodeMonitor>();

        public void RegisterKeyCodeMonitor(KeyCode code, Action onDown, Action onUp)
        {
            KeyCodeMonitor monitor = new KeyCodeMonitor();
            monitor.code = code;
            monitor.onDown = onDown;
            monitor.onUp = onUp;
            // Registrations are not checked for duplicates, so registering the same key twice
            // calls both sets of listeners.
            m_Monitors.Add(monitor);
        }

        public void LateUpdate()
        {
            foreach (KeyCodeMonitor monitor in m_Monitors)
            {
                // Down and up are checked separately, so a press and a release in the same frame
                // fire both, down first.
                if (monitor.onDown != null && Input.GetKeyDown(monitor.code))
                {
                    monitor.onDown();
                }
                if (monitor.onUp != null && Input.GetKeyUp(monitor.code))
                {
                    monitor.onUp();
                }
            }
        }
    }
}
