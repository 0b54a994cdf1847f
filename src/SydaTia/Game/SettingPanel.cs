/*
 * Settings screen that shows the app version, opens the FAQ, user agreement and privacy policy
 * pages in the browser, and opens the logout panel on top. Closing it by button or back key sends
 * a settings-back event so other code can react.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
    public class SettingPanel : AbstractPanel
    {
        [SerializeField]
        private Button m_BtnClose;
        [SerializeField]
        private Button m_BtnQA;
        [SerializeField]
        private Button m_BtnUA;        
        [SerializeField]
        private Button m_BtnPA;
        [SerializeField]
        private Button m_BtnLogout;
        [SerializeField]
        private Text m_TxtVer;
        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_BtnClose.onClick.AddListener(OnClickClose);
            m_BtnQA.onClick.AddListener(OnClickQA);
            m_BtnUA.onClick.AddListener(OnClickUA);
            m_BtnPA.onClick.AddListener(OnClickPA);
            m_BtnLogout.onClick.AddListener(OnClickLogout);
        }
        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            // Refreshed on each open from the build's version string.
            m_TxtVer.text = Application.version;
        }
        protected override void OnClose()
        {
            base.OnClose();
            // Sent from OnClose rather than from the button handler, so both the close button and
            // the back key raise it.
            TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditSettingBack);
        }
        private void OnClickClose()
        {
            this.CloseSelfPanel();
        }
        private void OnClickQA()
        {
            Application.OpenURL("http://publisher.example/links/mergeknife/FAQ.html");
        }
        private void OnClickUA()
        {
            Application.OpenURL("http://publisher.example/links/mergeknife/user-agreement.html");
        }
        private void OnClickPA()
        {
            Application.OpenURL("http://publisher.example/links/mergeknife/privacy-policy.html");
        }
        private void OnClickLogout()
        {
            // Opened as a top panel; this panel is not closed here.
            TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.LogoutPanel);
        }
        public override BackKeyCodeResult OnBackKeyDown()
        {
            OnClickClose();
            return BackKeyCodeResult.PROCESS_AND_BLOCK;
        }

    }
}
