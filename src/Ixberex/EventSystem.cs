using System;
using System.Collections.Generic;

namespace Ixberex
{
    public delegate void OnEvent(int key, params object[] param);

    /// <summary>
    /// Event bus keyed by int: enum keys are converted, so every id enum keeps its own range.
    /// </summary>
    public class EventSystem : TSingleton<EventSystem>
    {
        private Dictionary<int, List<OnEvent>> m_AllListenerMap = new Dictionary<int, List<OnEvent>>();

        public bool Register<T>(T key, OnEvent fun) where T : IConvertible
        {
            int kv = key.ToInt32(null);
            List<OnEvent> list;
            if (!m_AllListenerMap.TryGetValue(kv, out list))
            {
                list = new List<OnEvent>();
                m_AllListenerMap.Add(kv, list);
            }
            // A handler is kept once per key, so registering it again on every open does not stack.
            if (list.Contains(fun))
            {
                return false;
            }
            list.Add(fun);
            return true;
        }

        public void UnRegister<T>(T key, OnEvent fun) where T : IConvertible
        {
            List<OnEvent> list;
            if (m_AllListenerMap.TryGetValue(key.ToInt32(null), out list))
            {
                list.Remove(fun);
            }
        }

        public bool Send<T>(T key, params object[] param) where T : IConvertible
        {
            int kv = key.ToInt32(null);
            List<OnEvent> list;
            if (!m_AllListenerMap.TryGetValue(kv, out list) || list.Count == 0)
            {
                return false;
            }
            foreach (OnEvent fun in list.ToArray())
            {
                fun(kv, param);
            }
            return true;
        }
    }
}
