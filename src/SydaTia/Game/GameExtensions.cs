using System;
using System.Globalization;
using Ixberex;
using TaurusXAdSdk.Api;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// Game helpers: colours from hex text, moving a dragged piece to the pointer, and ads.
    /// </summary>
    public static class GameExtensions
    {
        /// <summary>
        /// "RRGGBB" or "RRGGBBAA", with or without a leading '#'.
        /// </summary>
        public static Color HexToColor(this string hex)
        {
            string value = hex.TrimStart('#');
            float a = value.Length >= 8 ? HexByte(value, 6) : 1f;
            return new Color(HexByte(value, 0), HexByte(value, 2), HexByte(value, 4), a);
        }

        private static float HexByte(string value, int start)
        {
            return int.Parse(value.Substring(start, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture) / 255f;
        }

        /// <summary>
        /// Puts target under the pointer as the UI camera sees it, keeping its depth, then moves it
        /// by localOffset in its parent's space.
        /// </summary>
        public static void ScreenPosition2UIPosition(Camera worldCam, Camera uiCam, Vector3 screenPos, Transform target, Vector3 localOffset)
        {
            Vector3 worldPos = uiCam.ScreenToWorldPoint(screenPos);
            target.position = new Vector3(worldPos.x, worldPos.y, target.position.z);
            target.localPosition = target.localPosition + localOffset;
        }

        public static bool IsMixViewAdReady(string placement)
        {
            TDAdPlacement conf = TSingleton<AdsMgr>.S.GetPlacement(placement);
            return conf != null && AdSdk.IsReady(conf.unitId);
        }

        /// <summary>
        /// Shows a rewarded video; callback(true) runs only once it was watched to the end.
        /// </summary>
        public static void PlayAd(string tag, Action<bool> callback, string placement = null)
        {
            TSingleton<AdsMgr>.S.ShowRewardedAd(tag, placement, (watched) =>
            {
                if (watched)
                {
                    callback(true);
                }
            });
        }
    }
}
