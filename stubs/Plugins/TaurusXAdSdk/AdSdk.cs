// Stand-in of the TaurusX ad SDK (an outside ad service): an ad is always at hand, shows at once and is watched to the end.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TaurusXAdSdk.Api
{
    public static class AdSdk
    {
        static readonly HashSet<string> s_MixViews = new HashSet<string>();

        public static bool IsReady(string placementId)
        {
            Debug.Log("Ad: ready " + placementId);
            return true;
        }

        public static void ShowRewardedVideo(string placementId, Action<bool> onClose)
        {
            Debug.Log("Ad: rewarded " + placementId + " watched");
            Engine.Post(() => onClose?.Invoke(true));
        }

        public static void ShowInterstitial(string placementId, Action onClose)
        {
            Debug.Log("Ad: interstitial " + placementId + " closed");
            Engine.Post(() => onClose?.Invoke());
        }

        public static void ShowMixView(string placementId, int x, int y, AdPosition position)
        {
            s_MixViews.Add(placementId);
            Debug.Log(string.Format("Ad: mix view {0} shown at {1},{2} {3}", placementId, x, y, position));
        }

        public static void HideMixView(string placementId)
        {
            Debug.Log("Ad: mix view " + placementId + (s_MixViews.Remove(placementId) ? " hidden" : " not shown"));
        }
    }
}
