/*
 * Shows a confirmation dialog for an account-cancellation request, with the engine mask panel
 * opened behind it. Agreeing closes the dialog, sends a "user_logout_request" entry with the
 * stored user id to the credit server, and shows a toast once the server callback runs. Closing or
 * disagreeing only closes the dialog. Both choices log a "CreditLogout" analytics event: the user
 * id on agree, "cancel" otherwise.
 */
using DG.Tweening;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class LogoutPanel : AbstractPanel
    {
		[SerializeField] private Button m_BtnAgree;
		[SerializeField] private Button m_BtnDisAgree;
		[SerializeField] private Button m_BtnUA;
		[SerializeField] private Button m_BtnClose;

		protected override void OnUIInit()
        {
            base.OnUIInit();
            // The close button reuses the disagree handler, so dismissing from the corner also
            // logs the "cancel" event.
            m_BtnClose.onClick.AddListener(OnClickDisAgree);
            m_BtnUA.onClick.AddListener(OnClickUA);
            m_BtnAgree.onClick.AddListener(OnClickAgree);
            m_BtnDisAgree.onClick.AddListener(OnClickDisAgree);
        }

        protected override void OnOpen()
        {
            base.OnOpen();
            OpenDependPanel<EngineUI>(EngineUI.MaskPanel);
        }

        protected override void OnClose()
        {
            base.OnClose();
        }

        private void OnClickUA()
        {
            // Opens an external page through Application.OpenURL and leaves this dialog open.
            Application.OpenURL("http://app-links.example/links/mergeknife/account-cancellation.html");
        }

        private void OnClickAgree()
        {
            // The dialog closes at once instead of waiting for the server, so only the
            // StoreUserData callback shows the confirmation toast.
            CloseSelfPanel();
            TSingleton<CreditServerMgr>.S.StoreUserData("user_logout_request", DataClassHandler<CreditLocalData>.data.userId, data =>
            {
                TSingleton<FloatMessage>.S.ShowMsg("帐号注销申请已成功提交");
            });
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("CreditLogout", DataClassHandler<CreditLocalData>.data.userId);

		}

        private void OnClickDisAgree()
        {
            CloseSelfPanel();
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("CreditLogout", "cancel");
		}
    }
}
