using System;
using System.Collections.Generic;
using UnityEngine;
using TaurusXAdSdk.Api;

namespace Ixberex
{
    /// <summary>
    /// Maps the placement ids the code passes to the ad SDK's units (table adPlacement) and shows
    /// the full-screen ads.
    /// </summary>
    public class AdsMgr : TSingleton<AdsMgr>
    {
        private Dictionary<string, TDAdPlacement> m_PlacementMap = new Dictionary<string, TDAdPlacement>();
        private float m_LastFullscreenTime = -1;

        public void InitAllAdData()
        {
            m_PlacementMap.Clear();
            for (int i = 0; i < TDAdPlacementTable.dataList.Count; i++)
            {
                TDAdPlacement conf = TDAdPlacementTable.dataList[i];
                m_PlacementMap[conf.id] = conf;
            }
            Log.i("AdsMgr: placements " + m_PlacementMap.Count);
        }

        public TDAdPlacement GetPlacement(string placementId)
        {
            TDAdPlacement conf;
            if (!m_PlacementMap.TryGetValue(placementId, out conf))
            {
                Log.w("AdsMgr: unknown placement " + placementId);
            }
            return conf;
        }

        /// <summary>
        /// True while the full-screen ad cooldown (remote config fullad_cd, in seconds) since the
        /// last full-screen ad runs.
        /// </summary>
        public bool IsFullscreenInCD()
        {
            return m_LastFullscreenTime >= 0 &&
                Time.realtimeSinceStartup - m_LastFullscreenTime < TSingleton<CreditRemoteConfMgr>.S.fullAdHandler.adCD;
        }

        /// <summary>
        /// onClose gets true when the video was watched to the end.
        /// </summary>
        public void ShowRewardedAd(string tag, string placementId, Action<bool> onClose)
        {
            TDAdPlacement conf = GetPlacement(placementId);
            if (conf == null || !AdSdk.IsReady(conf.unitId))
            {
                onClose(false);
                return;
            }
            Log.i(string.Format("AdsMgr: rewarded {0} ({1})", placementId, tag));
            m_LastFullscreenTime = Time.realtimeSinceStartup;
            AdSdk.ShowRewardedVideo(conf.unitId, onClose);
        }

        public void ShowInterstitial(string placementId, Action onClose = null)
        {
            TDAdPlacement conf = GetPlacement(placementId);
            if (conf == null || !AdSdk.IsReady(conf.unitId))
            {
                return;
            }
            Log.i("AdsMgr: interstitial " + placementId);
            m_LastFullscreenTime = Time.realtimeSinceStartup;
            AdSdk.ShowInterstitial(conf.unitId, () =>
            {
                if (onClose != null)
                {
                    onClose();
                }
            });
        }
    }
}
