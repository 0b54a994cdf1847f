/*
 * Lets the player enter an invite code and send it to the server. Confirm logs an analytics event
 * and plays the button sound. It then closes the panel on empty input, or asks the server to bind
 * the code. The panel closes itself once the invite-award event arrives. Closing sends the
 * settings-back event, and the device back key acts like the back button and blocks further
 * handling.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using SydaTia.Game;

namespace Ixberex
{
	public class CreditGetInvitationPanel : AbstractPanel
	{
		[SerializeField] private InputField m_InputCode;
		[SerializeField] private Button m_BtnConfirm;
        [SerializeField] private Button m_BtnBack;
        private bool m_isNeedInputBorad;
		
		protected override void OnUIInit ()
		{
			base.OnUIInit ();

			m_BtnConfirm.onClick.AddListener(OnClickConfirm);
            m_BtnBack.onClick.AddListener(OnClickBack);
        }

		protected override void OnPanelOpen (params object[] args)
		{
			base.OnPanelOpen (args);
			OpenDependPanel<EngineUI>((int)EngineUI.MaskPanel);
			this.RegisterEvent (CreditEventID.OnCreditInviteAward, OnCreditInviteAward);
			m_isNeedInputBorad=true;
		}

		protected override void OnClose()
		{
			base.OnClose ();
			TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditSettingBack);
			m_isNeedInputBorad=false;
		}

		private void OnClickConfirm()
		{
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("input_invite_code");
			TMonoSingleton<AudioMgr>.S.PlaySound (TDConstTable.QueryString<ConstType>((int)ConstType.SOUND_DEFAULT_BUTTON));
			if(string.IsNullOrEmpty(m_InputCode.text))
			{
				CloseSelfPanel ();
				return;
			}

			// The panel stays open here and closes only when the invite-award event comes back.
			TSingleton<CreditServerMgr>.S.BindInviteCode (m_InputCode.text);
		}

        private void OnClickBack()
        {
            CloseSelfPanel();
        }

		private void OnCreditInviteAward(int key, params object[] args)
		{
			CloseSelfPanel ();
		}

        public override BackKeyCodeResult OnBackKeyDown()
        {
            OnClickBack();
            return BackKeyCodeResult.PROCESS_AND_BLOCK;
        }
    }
}
