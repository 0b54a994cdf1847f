using System;
using System.Collections;
using System.Reflection;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
    public static class CustomExtensions
    {
        static readonly DateTime m_Epoch = new DateTime(1970, 1, 1, 0, 0, 0, 0);

        /// <summary>
        /// Days from the date stored under key to today (0 on the same day or when none is
        /// stored); today is stored.
        /// </summary>
        public static int CheckIsNewDay(string key)
        {
            int today = (int)(DateTime.Today - m_Epoch).TotalDays;
            int last = PlayerPrefs.GetInt(key, today);
            PlayerPrefs.SetInt(key, today);
            return today - last;
        }

        /// <summary>
        /// A class of the game by its name: a full name, or a name in SydaTia.Game or Ixberex.
        /// </summary>
        public static Type FindType(string name)
        {
            Assembly asm = typeof(CustomExtensions).Assembly;
            return asm.GetType(name) ?? asm.GetType("SydaTia.Game." + name) ?? asm.GetType("Ixberex." + name);
        }

        /// <summary>
        /// A new instance of the game's class named typeName (see FindType); null when there is
        /// none or it is no T.
        /// </summary>
        public static T CreateHandler<T>(string typeName) where T : class
        {
            Type type = FindType(typeName);
            return type == null ? null : Activator.CreateInstance(type) as T;
        }

        /// <summary>
        /// The build's distribution channel; this build has no SDK channel, so it is "local".
        /// </summary>
        public static string GetSDKChannel()
        {
            return "local";
        }

        /// <summary>
        /// Milliseconds from 1970-01-01 on the device's local clock, as the offline time and the
        /// redeem dates read it back (against DateTime.Now).
        /// </summary>
        public static string GetTimeStamp()
        {
            return ((long)(DateTime.Now - m_Epoch).TotalMilliseconds).ToString();
        }

        /// <summary>
        /// Unix time (UTC) in milliseconds.
        /// </summary>
        public static string GetTimeStampUni()
        {
            return ((long)(DateTime.UtcNow - m_Epoch).TotalMilliseconds).ToString();
        }

        public static DateTime GetTimeFromTimestamp(this string timestamp)
        {
            return m_Epoch.AddMilliseconds(long.Parse(timestamp));
        }

        public static T GetStringEnum<T>(this string value)
        {
            return (T)Enum.Parse(typeof(T), value);
        }

        public static void CallWithDelay(this MonoBehaviour mono, Action action, float delay)
        {
            mono.StartCoroutine(DelayCall(action, delay));
        }

        static IEnumerator DelayCall(Action action, float delay)
        {
            yield return new WaitForSeconds(delay);
            action();
        }

        public static void DoScrollVertical(this ScrollRect scroll, float value, float duration)
        {
            DOTween.To(() => scroll.verticalNormalizedPosition, v => scroll.verticalNormalizedPosition = v, value, duration);
        }

        /// <summary>
        /// The first toggle under the group that is on, or null.
        /// </summary>
        public static Toggle GetActive(this ToggleGroup group)
        {
            foreach (Toggle toggle in group.GetComponentsInChildren<Toggle>())
            {
                if (toggle.isOn)
                {
                    return toggle;
                }
            }
            return null;
        }

        public static void ResetTrans(this Transform t)
        {
            t.localPosition = Vector3.zero;
            t.localScale = Vector3.one;
            t.localRotation = Quaternion.identity;
        }

        public static void ResetTrs(this GameObject go)
        {
            go.transform.ResetTrans();
        }

        public static void SetLocalPos(this GameObject go, Vector3 pos)
        {
            go.transform.localPosition = pos;
        }
    }
}
