/*
 * Runs the withdraw screen: picks an amount from a toggle group, shows points and the point cost,
 * and checks points before opening the confirm panel with the chosen item index. Item slots are
 * the CreditWithdrawItemBase children of the toggle group, filled from the saved withdraw list;
 * the current item follows the active toggle. Events refresh points, items and the bind button
 * while open, and closing unregisters them and sends OnCreditSettingBack.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DENA.Social;
using DG.Tweening;
namespace Ixberex
{
    public class CreditWithdrawPanel : AbstractPanel
    {
        [SerializeField]
        private Text m_TxtTokens;
        [SerializeField]
        private Button m_BtnReport;
        [SerializeField]
        private Button m_BtnBind;

        [SerializeField] private ToggleGroup m_ToggleGroup;

        [SerializeField] private Button m_BtnBack;
        [SerializeField] private Button m_BtnWithdraw;
        [SerializeField] private Text m_TxtNeed;

        [SerializeField]
        private Text m_TxtWechat;

        [SerializeField]
        private InputField m_InputWechat;


        private Toggle[] m_Toggles;
        private CreditWithdrawItemBase[] m_WithdrawItems;
        private CreditWithdrawItemBase m_CurItem;

        protected override void OnUIInit()
        {
            m_BtnBack.onClick.AddListener(OnClickBack);
            m_BtnWithdraw.onClick.AddListener(OnClickWithdraw);
            m_BtnReport.onClick.AddListener(OnClickReport);
            m_BtnBind.onClick.AddListener(OnClickBind);

            m_TxtWechat.gameObject.SetActive(false);
            m_WithdrawItems = m_ToggleGroup.GetComponentsInChildren<CreditWithdrawItemBase>();
            m_Toggles = m_ToggleGroup.GetComponentsInChildren<Toggle>();
            for (int i = 0; i < m_Toggles.Length; i++)
            {
                // Clearing first keeps a single OnTogglePick listener per toggle.
                m_Toggles[i].onValueChanged.RemoveAllListeners();
                m_Toggles[i].onValueChanged.AddListener(OnTogglePick);
            }
        }

        protected override void OnPanelOpen(params object[] args)
        {
            RegisterEvent<CreditEventID>(CreditEventID.OnCreditPtUpdate, UpdateToken);
            RegisterEvent<CreditEventID>(CreditEventID.OnCreditWithdrawInfoFetched, UpdateItems);
            RegisterEvent<CreditEventID>(CreditEventID.OnCreditInviteAward, UpdateBindBtnActive);

            // GetCurToggle runs before UpdateItems, which reads m_CurItem.needPt at its end.
            GetCurToggle();
            UpdateToken();
            UpdateItems();
            // Called with placeholder arguments; the handler ignores both.
            UpdateBindBtnActive(0, "");
            CheckPettyWithdrawBtn();
        }

        private void CheckPettyWithdrawBtn()
        {
            // The report button is always hidden here.
            m_BtnReport.gameObject.SetActive(false);
        }

        protected override void OnClose()
        {
            base.OnClose();
            // Unregistering on close stops the point, item and bind events from reaching the
            // closed panel.
            UnRegisterAllEvent();
            TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditSettingBack);
        }

        private void UpdateToken(int key = 0, params object[] args)
        {
            m_TxtTokens.text = string.Format("{0}", DataClassHandler<CreditLocalData>.data.strPt);
        }

        private void UpdateBindBtnActive(int key, params object[] args)
        {
            // Bind is offered only while no WeChat id is saved.
            m_BtnBind.gameObject.SetActive(string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.wechatId));
        }

        private void UpdateItems(int key = 0, params object[] args)
        {
            // Once bound, the nickname replaces the WeChat input.
            if (!string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.wechatId))
            {
                m_TxtWechat.gameObject.SetActive(true);
                m_TxtWechat.text = DataClassHandler<CreditLocalData>.data.nickname;
                m_InputWechat.gameObject.SetActive(false);
            }

            for (int i = 0; i < m_WithdrawItems.Length; i++)
            {
                // Slots beyond the list are hidden, e.g. 5 slots and 3 items hide slots 3 and 4.
                if (i < DataClassHandler<CreditLocalData>.data.withdrawData.lstItems.Count)
                {
                    m_WithdrawItems[i].gameObject.SetActive(true);
                    m_WithdrawItems[i].UpdateItem(i, DataClassHandler<CreditLocalData>.data.withdrawData.lstItems[i]);
                }
                else
                {
                    m_WithdrawItems[i].gameObject.SetActive(false);
                }
            }
            // Re-shows the cost because refreshed items may change needPt.
            m_TxtNeed.text = string.Format("所需元宝 {0}", m_CurItem.needPt);
        }

        private void OnTogglePick(bool isOn)
        {
            // Toggles also fire when switched off; only the one turning on updates the current
            // item.
            if (isOn)
            {
                GetCurToggle();
            }
        }

        private void GetCurToggle()
        {
            // Reads the item on the toggle group's active toggle; its needPt drives the cost text
            // and the withdraw check.
            m_CurItem = m_ToggleGroup.GetActive().GetComponent<CreditWithdrawItemBase>();
            m_TxtNeed.text = string.Format("所需元宝 {0}", m_CurItem.needPt);
        }

        private void OnClickBack()
        {
            CloseSelfPanel();
        }

        private void OnClickWithdraw()
        {
            if (m_CurItem != null)
            {
                // Being short of points shows a message, logs coin_no_enough and stops.
                if (DataClassHandler<CreditLocalData>.data.GetPts() < m_CurItem.needPt)
                {
                    TSingleton<FloatMessage>.S.ShowMsg("元宝不足");
                    TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("click_withdraw", "coin_no_enough");
                    return;
                }
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("click_withdraw", "withdraw");

                // The chosen item index is passed on to the confirm and commit panels.
                TMonoSingleton<UIMgr>.S.OpenTopPanel<CreditUI>(CreditUI.CreditWithdrawConfirmPanel, null, m_CurItem.index);
            }
        }

        private void OnClickReport()
        {
            // Report only closes the panel.
            OnClickBack();
        }

        private void OnClickBind()
        {
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.wechatId))
            {
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("bind_in_guest","0");

                // WeChat login through WeShareMgr; the bind button's visibility updates on
                // OnCreditInviteAward.
                TSingleton<WeShareMgr>.S.Login(LoginType.Wechat);
            }
        }

        public override BackKeyCodeResult OnBackKeyDown()
        {
            OnClickBack();
            // The back key closes the panel and reports the key as handled and blocked.
            return BackKeyCodeResult.PROCESS_AND_BLOCK;
        }
    }
}
