using UnityEngine;
using UnityEngine.EventSystems;
using TaurusXAdSdk.Api;

namespace Ixberex
{
    /// <summary>
    /// The area of a panel where the ad SDK shows a mixed (banner or native) ad; a tap on the shown
    /// ad is a click on it.
    /// </summary>
    public class AdMixViewView : MonoBehaviour, IPointerClickHandler
    {
        private string m_PlacementId;
        private bool m_IsShowing;

        public void BindAdInterface(string placementId)
        {
            m_PlacementId = placementId;
        }

        public void ShowAd(int x, int y, AdPosition position)
        {
            TDAdPlacement conf = TSingleton<AdsMgr>.S.GetPlacement(m_PlacementId);
            if (conf == null)
            {
                return;
            }
            AdSdk.ShowMixView(conf.unitId, x, y, position);
            m_IsShowing = true;
        }

        public void HideAd()
        {
            if (!m_IsShowing)
            {
                return;
            }
            m_IsShowing = false;
            AdSdk.HideMixView(TSingleton<AdsMgr>.S.GetPlacement(m_PlacementId).unitId);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (m_IsShowing)
            {
                Log.i("AdMixViewView: clicked " + m_PlacementId);
                TSingleton<EventSystem>.S.Send(SDKEventID.OnMixViewViewClicked, m_PlacementId);
            }
        }
    }
}
