/*
 * Binds its ad view to the FullscreenMixView placement once, shows the ad centred each time the
 * panel opens and hides it when the panel closes; the close button closes the panel.
 */
using Ixberex;
using TaurusXAdSdk.Api;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// A full-screen mixed ad (placement FullscreenMixView), shown while the panel is open.
    /// </summary>
    public class FullMixviewPanel : AbstractPanel
    {
        [SerializeField] private Button m_BtnClose;
        [SerializeField] private AdMixViewView m_AdView;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_BtnClose.onClick.AddListener(CloseSelfPanel);
            // The binding is done once at UI set-up, not on each open.
            m_AdView.BindAdInterface("FullscreenMixView");
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            m_AdView.ShowAd(0, 0, AdPosition.Center);
        }

        protected override void OnClose()
        {
            base.OnClose();
            // Hiding here means the ad does not stay on screen after the panel has closed.
            m_AdView.HideAd();
        }
    }
}
