using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Analytics events. The services behind it are outside this build: each event is logged as one
    /// line "Analytics: event args" and sent nowhere. An event that an adapter ignores is dropped.
    /// </summary>
    public class DataAnalysisMgr : TMonoSingleton<DataAnalysisMgr>
    {
        private Dictionary<string, List<string>> m_IgnoreEvents = new Dictionary<string, List<string>>();

        public void AddIgnoreEvent(string adapterName, List<string> events)
        {
            List<string> ignores;
            if (!m_IgnoreEvents.TryGetValue(adapterName, out ignores))
            {
                ignores = new List<string>();
                m_IgnoreEvents.Add(adapterName, ignores);
            }
            ignores.AddRange(events);
        }

        public void CustomEvent(string eventId, string label = null)
        {
            Send(eventId, label);
        }

        /// <summary>
        /// Sent once per install: the fact is kept in PlayerPrefs.
        /// </summary>
        public void CustomEventSingleton(string eventId, string label)
        {
            string key = "DataAnalysisMgr_" + eventId;
            if (PlayerPrefs.GetInt(key, 0) == 1)
            {
                return;
            }
            PlayerPrefs.SetInt(key, 1);
            Send(eventId, label);
        }

        public void SatoriEvt_CheckIn(string day)
        {
            Send("Satori_CheckIn", day);
        }

        public void SatoriEvt_FirstGetCoin()
        {
            Send("Satori_FirstGetCoin");
        }

        public void SatoriEvt_GetCoin()
        {
            Send("Satori_GetCoin");
        }

        public void SatoriEvt_UserLogin(string userId, string type, string value, string extra)
        {
            Send("Satori_UserLogin", userId, type, value, extra);
        }

        private void Send(string eventId, params string[] args)
        {
            foreach (List<string> ignores in m_IgnoreEvents.Values)
            {
                if (ignores.Contains(eventId))
                {
                    return;
                }
            }
            string line = "Analytics: " + eventId;
            foreach (string arg in args)
            {
                if (!string.IsNullOrEmpty(arg))
                {
                    line += " " + arg;
                }
            }
            Log.i(line);
        }
    }
}
