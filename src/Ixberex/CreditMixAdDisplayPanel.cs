/*
 * Full-screen panel that displays one of two mixed ad views, a real one centered or a fake one
 * pinned to the top, chosen by a boolean passed as the first open argument. The view shown is kept
 * in m_CurView so that closing the panel, or the SDK reporting a click on a mix view, hides that
 * ad. A click also closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;

using TaurusXAdSdk.Api;

namespace Ixberex
{
    public class CreditMixAdDisplayPanel : AbstractPanel
    {
        [SerializeField] private Button m_BtnBack;
        [SerializeField] private AdMixViewView m_AdView;
        [SerializeField] private AdMixViewView m_FakeAdView;

        private string m_MixViewName = "FullscreenMixView";
        private string m_FakeMixViewName = "FakeFullscreenMixView";
        private AdMixViewView m_CurView;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_BtnBack.onClick.AddListener(OnClickBack);
            m_AdView.BindAdInterface(m_MixViewName);
            m_FakeAdView.BindAdInterface(m_FakeMixViewName);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            RegisterEvent(SDKEventID.OnMixViewViewClicked, OnMixViewViewClicked);
            // Without an argument no ad view is shown and m_CurView stays null.
            if (args != null && args.Length > 0)
            {
                ShowAd((bool)args[0]);
            }
        }

        protected override void OnClose()
        {
            base.OnClose();
            if (m_CurView != null)
            {
                m_CurView.HideAd();
                m_CurView = null;
            }
        }

        private void ShowAd(bool showFake)
        {
            if (showFake)
            {
                // The fake view's offset from the top is the absolute anchored y, so an anchored y
                // of -120 gives an offset of 120.
                int yOffset = Mathf.Abs((int)m_FakeAdView.GetComponent<RectTransform>().anchoredPosition.y);
                m_CurView = m_FakeAdView;
                m_FakeAdView.ShowAd(0, yOffset, AdPosition.Top);
            }
            else
            {
                // The shown view is tracked, so closing or clicking hides that ad.
                m_CurView = m_AdView;
                m_AdView.ShowAd(0, 0, AdPosition.Center);
            }
        }

        private void OnClickBack()
        {
            CloseSelfPanel();
        }

        private void OnMixViewViewClicked(int key, params object[] param)
        {
            if (m_CurView != null)
            {
                m_CurView.HideAd();
            }
            CloseSelfPanel();
        }
    }
}
