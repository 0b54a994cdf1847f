/*
 * Login screen that gates guest and WeChat sign-in behind an agreement toggle and reports the
 * result through the static OnLoginCallBack event. Guest entry invokes the event at once with
 * null. WeChat entry starts a login and waits for OnCreditUserWechatLogined, which passes the
 * first event argument on as a string. On open, a first-run privacy panel is shown once, and
 * IsControl decides whether only the start button or the guest and WeChat buttons are visible.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
    public class CreditLoginPanel : AbstractPanel
    {
        [SerializeField] private Button m_BtnLogin;
        [SerializeField] private Button m_BtnStartGame;
        [SerializeField] private Toggle m_ToggleAgree;
        [SerializeField] private Button m_BtnTouristLogin;
        [SerializeField] private Button m_BtnPrivacy;
        [SerializeField] private Button m_BtnAccount;
        [SerializeField] private Button m_BtnUser;
        
        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_BtnLogin.onClick.AddListener(OnBtnLoginClick);
            // The start-game button and the guest button share one handler, so both lead to a null
            // callback.
            m_BtnStartGame.onClick.AddListener(OnBtnTouristClick);
            m_BtnTouristLogin.onClick.AddListener(OnBtnTouristClick);
            m_BtnPrivacy.onClick.AddListener(OnBtnPrivacyClick);
            m_BtnUser.onClick.AddListener(OnBtnUserClick);
            // The account button is optional in the layout; without it, its agreement link is
            // simply not wired.
            if (m_BtnAccount != null)
            {
                m_BtnAccount.onClick.AddListener(OnBtnUserAccount);
            }

            RegisterEvent<CreditEventID>(CreditEventID.OnCreditUserWechatLogined, OnCreditUserWechatLogined);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnOpen();
            // PlayerPrefs.GetInt returns 0 for a missing key, so the privacy panel opens only on
            // the first open, after which the flag is stored as 1.
            if (PlayerPrefs.GetInt("OpenPrivacy") == 0)
            {
                PlayerPrefs.SetInt("OpenPrivacy",1);
                UIMgr.S.OpenTopPanel(SydaTia.Game.UIID.PrivacyPanel);
            }

            m_BtnStartGame.gameObject.SetActive(SydaTia.Game.GameplayMgr.S.IsControl);
            m_BtnTouristLogin.gameObject.SetActive(!SydaTia.Game.GameplayMgr.S.IsControl);
            m_BtnLogin.gameObject.SetActive(!SydaTia.Game.GameplayMgr.S.IsControl);

        }

        private void OnCreditUserWechatLogined(int key, params object[] args)
        {
            Log.e("返回");
            // Empty or missing arguments are dropped and no callback fires.
            if (args != null && args.Length > 0)
            {
                Log.e("OnLoginCallBack  = "+ OnLoginCallBack);

                if (OnLoginCallBack != null)
                {
                    OnLoginCallBack.Invoke(args[0].ToString());
                }
            }
        }

        protected override void OnClose()
        {
            
        }

        void OnBtnUserClick()
    {
          Application.OpenURL("http://legal.example/links/mergeknife/user-agreement.html"); 
    }
    
    void OnBtnPrivacyClick()
    {
        Application.OpenURL("http://legal.example/links/mergeknife/privacy-policy.html");
    }
    
    void OnBtnUserAccount()
    {
        Application.OpenURL("http://legal.example/links/mergeknife/cooperation_agreement.html");
    }

    /// <summary>
    /// Subscribers receive null for a guest entry and the string form of the login event's first
    /// argument for WeChat.
    /// </summary>
    public static event Action<string> OnLoginCallBack;
    
    void OnBtnTouristClick()
    {
        if (m_ToggleAgree.isOn)
        {
            DataAnalysisMgr.S.CustomEvent("register_in_guest","0");

            if (OnLoginCallBack != null)
            {
                OnLoginCallBack.Invoke(null);
            }
        }
        
        else
        {
            FloatMessage.S.ShowMsg("请先阅读并同意隐私权政策和用户协议");
        }
    }
    
    void OnBtnLoginClick()
    {
        if (m_ToggleAgree.isOn)
        {
            DataAnalysisMgr.S.CustomEvent("register_in_wechat","0");
            WeShareMgr.S.Login(LoginType.Wechat); 
        }
        
        else
        {
            FloatMessage.S.ShowMsg("请先阅读并同意隐私权政策和用户协议");

        }
        
    }
    }
}
