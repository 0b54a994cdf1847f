/*
 * Shows the consent dialog. Agreeing closes the panel, declining leaves it open and shows a
 * floating message, and the two link buttons open the user agreement and privacy policy pages in
 * the system browser.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class PrivacyPanel : AbstractPanel
    {
        [SerializeField]
        private Button m_BtnAgree;
        [SerializeField]
        private Button m_BtnDisAgree;
        
        [SerializeField]
        private Button m_BtnUser;
        [SerializeField]
        private Button m_BtnPrivacy;
        protected override void OnUIInit()
        {
            m_BtnAgree.onClick.AddListener(OnClickAgree);
            m_BtnDisAgree.onClick.AddListener(OnClickDisagree);

            m_BtnUser.onClick.AddListener(OnClickUser);
            m_BtnPrivacy.onClick.AddListener(OnClickPrivacy);
        }

        protected override void OnOpen()
        {
            
        }

        /// <summary>
        /// Agreeing only closes the panel; nothing in this handler records the choice.
        /// </summary>
        private void OnClickAgree()
        {
            CloseSelfPanel();
        }

        private void OnClickDisagree()
        {
            // The panel stays open, so the user cannot get past it without agreeing.
            TSingleton<FloatMessage>.S.ShowMsg("请您同意授权，否则将无法使用合成宝刀app");

        }

        private void OnClickUser()
        {
            Application.OpenURL("http://www.publisher.example/links/happy_pig/user-agreement.html");
        }
        private void OnClickPrivacy()
        {
            Application.OpenURL("http://www.publisher.example/links/happy_pig/privacy-policy.html");
        }
    }

}
