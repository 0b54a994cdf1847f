/*
 * Stores a placement id, a force flag and a callback. On Show it looks the placement up in AdsMgr
 * and reports every outcome through the same callback.
 */
using TaurusXAdSdk.Api;

namespace Ixberex
{
    /// <summary>
    /// From AdDisplayer, isClickAd is always false and rewardID carries the placement id.
    /// </summary>
    public delegate void AdShowResultCallback(bool isShowSuccess, bool isRewardSuccess, bool isClickAd, string rewardID);

    /// <summary>
    /// Builds one ad show: AdDisplayer.Builder().SetPlacementID(id)...Show(tag). The placement's
    /// type in the ad table decides between a rewarded video and an interstitial.
    /// </summary>
    public class AdDisplayer
    {
        private string m_PlacementID;
        private bool m_ForceShow;
        private AdShowResultCallback m_Callback;

        public static AdDisplayer Builder()
        {
            return new AdDisplayer();
        }

        /// <summary>
        /// A forced show ignores the full-screen ad cooldown.
        /// </summary>
        public AdDisplayer SetForceShow(bool force)
        {
            m_ForceShow = force;
            return this;
        }

        public AdDisplayer SetOnAdShowResultCallback(AdShowResultCallback callback)
        {
            m_Callback = callback;
            return this;
        }

        public AdDisplayer SetPlacementID(string placementID)
        {
            m_PlacementID = placementID;
            return this;
        }

        public void Show(string tag)
        {
            TDAdPlacement conf = TSingleton<AdsMgr>.S.GetPlacement(m_PlacementID);
            // The show is skipped when the placement is unknown, the SDK is not ready, or the ad
            // is not forced and the cooldown is running. The callback then gets (false, false).
            if (conf == null || !AdSdk.IsReady(conf.unitId) || (!m_ForceShow && TSingleton<AdsMgr>.S.IsFullscreenInCD()))
            {
                Log.i("AdDisplayer: skipped " + tag);
                OnResult(false, false);
                return;
            }
            // adType is compared exactly with "Reward"; any other value shows an interstitial.
            if (conf.adType == "Reward")
            {
                TSingleton<AdsMgr>.S.ShowRewardedAd(tag, m_PlacementID, watched => OnResult(true, watched));
            }
            else
            {
                // An interstitial counts as shown but never as rewarded.
                TSingleton<AdsMgr>.S.ShowInterstitial(m_PlacementID, () => OnResult(true, false));
            }
        }

        private void OnResult(bool isShowSuccess, bool isRewardSuccess)
        {
            // The callback is optional; without it the result is dropped.
            if (m_Callback != null)
            {
                m_Callback(isShowSuccess, isRewardSuccess, false, m_PlacementID);
            }
        }
    }
}
