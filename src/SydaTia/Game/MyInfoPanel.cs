/*
 * Shows the player's profile page: point balance and its converted value, nickname, invite code,
 * avatar and an embedded mixed ad view. Init wires the buttons, binds the ad view and sets the
 * avatar once. Each open registers point, settings-return and user-info handlers, then calls them
 * directly so the page is filled at once. Closing and every button that leaves for another panel
 * hide the ad first. The OnCreditSettingBack event shows it again.
 */
using DG.Tweening;
using Ixberex;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class MyInfoPanel : AbstractPanel
    {
        [SerializeField] private Text m_TxtCoins;
        [SerializeField] private Text m_TxtCredits;
        [SerializeField] private Text m_TxtName;
        [SerializeField] private Image m_ImgPortrait;
        [SerializeField] private Button m_BtnBack;
        [SerializeField] private Button m_BtnWithdraw;
        [SerializeField] private Button m_BtnWithdraw1;
        [SerializeField] private Button m_BtnShare;
        [SerializeField] private Button m_BtnSetting;
        [SerializeField] private Text m_TxtInviteCode;
        [SerializeField] private Button m_BtnCopy;
        [SerializeField] private Button m_BtnGetInvite;
        [SerializeField] private AdMixViewView m_AdView;
        [SerializeField] private Image m_ImgHead;
        protected override void OnUIInit()
        {
            base.OnUIInit();

            m_BtnWithdraw.onClick.AddListener(OnClickWithdraw);
            m_BtnWithdraw1.onClick.AddListener(OnClickWithdraw);
            m_BtnBack.onClick.AddListener(OnClickClose);
            m_BtnShare.onClick.AddListener(OnClickShare);
            m_BtnSetting.onClick.AddListener(OnClickSettings);
            m_BtnCopy.onClick.AddListener(OnClickCopy);
            m_BtnGetInvite.onClick.AddListener(OnClickGetInvite);

            // Binds the ad view under "InfoMixView". ShowAd relies on this binding.
            m_AdView.BindAdInterface("InfoMixView");

            // The avatar is set only here. OnUserInfoUpdate refreshes the name and invite code but
            // not this image.
            TSingleton<CacheImageMgr>.S.SetWechatHeadIcon(m_ImgHead, DataClassHandler<CreditLocalData>.data.m_Avatar);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            RegisterEvent<CreditEventID>(CreditEventID.OnCreditPtUpdate, OnTokenUpdate);
            RegisterEvent<CreditEventID>(CreditEventID.OnCreditSettingBack, ShowAd);
            RegisterEvent<CreditEventID>(CreditEventID.OnCreditUserInfoFetched, OnUserInfoUpdate);
            OnTokenUpdate(0);
            OnUserInfoUpdate(0);
            ShowAd(0);
        }

        private void ShowAd(int key, params object[] args)
        {
            // The ad's top offset is the absolute anchored y of the view, so a y of -120 becomes
            // 120.
            var offset = Mathf.Abs((int)m_AdView.GetComponent<RectTransform>().anchoredPosition.y);
            m_AdView.ShowAd(0, offset, TaurusXAdSdk.Api.AdPosition.Top);
        }
        protected override void OnClose()
        {
            base.OnClose();
        }

        private void OnClickWithdraw()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString(ConstType.SOUND_DEFAULT_BUTTON));
            m_AdView.HideAd();
            TMonoSingleton<UIMgr>.S.OpenPanel<CreditUI>(CreditUI.CreditWithdrawPanel);
        }

        private void OnClickClose()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString(ConstType.SOUND_DEFAULT_BUTTON));
            m_AdView.HideAd();
            CloseSelfPanel();
        }

        private void OnTokenUpdate(int key, params object[] args)
        {
            m_TxtCoins.text = string.Format("{0}", DataClassHandler<CreditLocalData>.data.strPt);
            // Divides the parsed point string by todayRatio and formats the result with N2. For
            // example, "1000" with a ratio of 100 shows "10.00". float.Parse throws on a
            // non-numeric string, and with float division a zero ratio gives infinity instead of
            // an exception.
            m_TxtCredits.text =string.Format("{0:N2}", float.Parse(DataClassHandler<CreditLocalData>.data.strPt)/DataClassHandler<CreditLocalData>.data.withdrawData.todayRatio);
        }

        private void OnUserInfoUpdate(int key, params object[] args)
        {
            var strname = string.Format("{0}", DataClassHandler<CreditLocalData>.data.nickname);
            // Replaces one fixed word in the nickname with another before display. Formatting with
            // "{0}" turns a null nickname into an empty string.
            m_TxtName.text = strname.Replace("游客", "用户");
            // The invite code label is hidden when the code is null or empty.
            if (!string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.inviteCode))
            {
                m_TxtInviteCode.gameObject.SetActive(true);
                m_TxtInviteCode.text = string.Format("邀请码:{0}", DataClassHandler<CreditLocalData>.data.inviteCode);
            }
            else
            {
                m_TxtInviteCode.gameObject.SetActive(false);
            }
        }


        private void OnClickShare()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString(ConstType.SOUND_DEFAULT_BUTTON));
            m_AdView.HideAd();
            TMonoSingleton<UIMgr>.S.OpenPanel<CreditUI>(CreditUI.CreditInvitationPanel);
        }

        private void OnClickSettings()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString(ConstType.SOUND_DEFAULT_BUTTON));
            m_AdView.HideAd();
            TMonoSingleton<UIMgr>.S.OpenPanel<UIID>(UIID.SettingPanel);
        }

        private void OnClickCopy()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString(ConstType.SOUND_DEFAULT_BUTTON));
            // Copies the raw code, without the label's prefix.
            UniClipboard.SetText(DataClassHandler<CreditLocalData>.data.inviteCode);
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("copy_invite_code", "myinfo_panel");
        }

        private void OnClickGetInvite()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString(ConstType.SOUND_DEFAULT_BUTTON));
            m_AdView.HideAd();
            TMonoSingleton<UIMgr>.S.OpenPanel<CreditUI>(CreditUI.CreditGetInvitationPanel);
        }

        public override BackKeyCodeResult OnBackKeyDown()
        {
            // The back key acts like the close button, so it also hides the ad.
            OnClickClose();
            return BackKeyCodeResult.PROCESS_AND_BLOCK;
        }
    }

}
