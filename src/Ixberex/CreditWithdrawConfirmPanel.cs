/*
 * Gates a withdrawal on invited friends. Opening shows the rule from CreditRemoteConfMgr, asks
 * CreditServerMgr for the invite record and starts locked; when OnCreditInviteInfoFetched delivers
 * counts it fills the texts and may unlock. The withdraw button then either closes this and the
 * withdraw panel, or opens the commit panel with the item index passed in on open.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
    public class CreditWithdrawConfirmPanel : AbstractPanel
    {
        [SerializeField]
        private Text m_TxtRule;
        [SerializeField]
        private Text m_TxtInvited;
        [SerializeField]
        private Text m_TxtOK;
        [SerializeField]
        private Button m_BtnWithdraw;
        [SerializeField]
        private Button m_BtnBack;

        [SerializeField]
        private Text m_TxtButton;

        string m_ItemIndex;
        /// <summary>
        /// Set true only by a qualifying invite record; each open resets it to false.
        /// </summary>
        bool m_CanWithdraw;

        protected override void OnUIInit()
        {
            m_BtnWithdraw.onClick.AddListener(OnClickWithdraw);
            m_BtnBack.onClick.AddListener(OnClickBack);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            OpenDependPanel<EngineUI>(EngineUI.MaskPanel, -1);
            // The listener is registered before the request so the reply is caught.
            RegisterEvent<CreditEventID>(CreditEventID.OnCreditInviteInfoFetched, OnCreditInviteInfoFetched);
            TSingleton<CreditServerMgr>.S.GetInviteRecord();
            m_CanWithdraw = false;
            m_TxtRule.text = string.Format("最后一步：邀请{0}位好友且每位好友在游戏中获得{1}元宝即可提现", TSingleton<CreditRemoteConfMgr>.S.invitationHandler.inviteCountNeed, TSingleton<CreditRemoteConfMgr>.S.invitationHandler.inviteCoinNeed);
            m_TxtButton.text = "去邀请";
            if (args != null && args.Length > 0)
            {
                // The index from CreditWithdrawPanel is kept as a string and forwarded unchanged
                // to the commit panel.
                m_ItemIndex = args[0].ToString();
            }
        }

        private void OnClickBack()
        {
            this.CloseSelfPanel();
        }

        private void OnClickWithdraw()
        {
            if (!m_CanWithdraw)
            {
                TSingleton<FloatMessage>.S.ShowMsg("未达到提现要求");
                CloseSelfPanel();
                // Failing also closes the withdraw panel, taking the player back past both
                // screens.
                TMonoSingleton<UIMgr>.S.ClosePanelAsUIID<CreditUI>(CreditUI.CreditWithdrawPanel);
            }
            else
            {
                CloseSelfPanel();
                TMonoSingleton<UIMgr>.S.OpenTopPanel<CreditUI>(CreditUI.CreditWithdrawCommitPanel, null, m_ItemIndex);
            }
        }

        private void OnCreditInviteInfoFetched(int key, params object[] args)
        {
            if (args != null && args.Length > 0)
            {
                // The first argument must be the invite record's SubData; the cast throws on any
                // other type.
                var data = (CreditHttpPortData.Get_Invitation_Record.SubData)args[0];
                m_TxtInvited.text = string.Format("已邀请好友：{0}人", data.total);
                m_TxtOK.text = string.Format("达标人数：{0}人", data.valid);

                // Needs the rule's number of valid friends and every invited friend valid, e.g.
                // 3 total and 3 valid passes a rule of 3, 3 total and 2 valid does not.
                if (data.valid >= TSingleton<CreditRemoteConfMgr>.S.invitationHandler.inviteCountNeed && data.total > 0 && data.valid >= data.total)
                {
                    m_TxtButton.text = "立即提现";
                    m_CanWithdraw = true;
                }
            }
        }
    }
}
