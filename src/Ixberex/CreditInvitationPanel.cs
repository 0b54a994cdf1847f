/*
 * Shows the player's invite code, the number of people invited and the reward earned, with buttons
 * to copy the code or a fixed link and to share. Opening asks the server for the invite record and
 * fills in the code. The counts are written only when the fetched event delivers that record.
 * Closing sends the settings-back event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using SydaTia.Game;

namespace Ixberex
{
	public class CreditInvitationPanel : AbstractPanel
	{
		[SerializeField] private Text m_TxtStatus;
		[SerializeField] private Text m_TxtReward;
		[SerializeField] private Text m_TxtCode;
		[SerializeField] private Text m_TxtLink;
		[SerializeField] private Button m_BtnCopyCode;
		[SerializeField] private Button m_BtnCopyLink;
        [SerializeField] private Button m_BtnShare;
        [SerializeField] private Button m_BtnBack;
        
        private int m_Count;

		protected override void OnUIInit()
		{
            m_BtnCopyCode.onClick.AddListener(OnClickCopyCode);
            m_BtnCopyLink.onClick.AddListener(OnClickCopyLink);
            m_BtnBack.onClick.AddListener(OnClickBack);
            m_BtnShare.onClick.AddListener(OnClickShare);
		}

		protected override void OnPanelOpen(params object[] args)
		{
			this.RegisterEvent (CreditEventID.OnCreditInviteInfoFetched, OnCreditInviteInfoFetched);
			TSingleton<CreditServerMgr>.S.GetInviteRecord ();
			// m_Count is zeroed here, but the texts change only when a record arrives.
			m_Count = 0;
			m_TxtCode.text=string.Format ("我的邀请码 :      {0}", DataClassHandler<CreditLocalData>.data.inviteCode);
			// Called with null arguments, this does nothing, so the status and reward texts keep
			// their earlier values until the server answers.
			OnCreditInviteInfoFetched (0, null);
		}

		protected override void OnClose()
		{
			base.OnClose ();
			TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditSettingBack);
		}

        private void OnClickCopyLink()
        {
			TMonoSingleton<AudioMgr>.S.PlaySound (TDConstTable.QueryString<ConstType>((int)ConstType.SOUND_DEFAULT_BUTTON));
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("copy_invite_link", "invite_panel");
            UniClipboard.SetText(CreditDefine.INVITE_LINK);
        }

        private void OnClickCopyCode()
        {
			TMonoSingleton<AudioMgr>.S.PlaySound (TDConstTable.QueryString<ConstType>((int)ConstType.SOUND_DEFAULT_BUTTON));
            UniClipboard.SetText (DataClassHandler<CreditLocalData>.data.inviteCode);
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("copy_invite_code", "invite_panel");
        }

        private void OnClickBack()
        {
            CloseSelfPanel();
        }

		private void OnCreditInviteInfoFetched(int key, params object[] args)
		{
			if (args != null && args.Length > 0)
			{
				// The first argument must be the invitation record; any other type throws on this
				// cast.
				var info = (CreditHttpPortData.Get_Invitation_Record.SubData)args[0];
				m_Count = info.total;
				m_TxtStatus.text = string.Format ("已邀请人数 : {0}人", m_Count);
				// Each invite is worth 2000, so a total of 3 shows 6000.
				m_TxtReward.text = string.Format ("获得奖励 : {0}", m_Count*2000);
			}
		}
			
		private void OnClickShare()
		{
			TMonoSingleton<CreditMgr>.S.DoShare ();
		}

        public override BackKeyCodeResult OnBackKeyDown()
        {
            OnClickBack();
            return BackKeyCodeResult.PROCESS_AND_BLOCK;
        }
    }
}
