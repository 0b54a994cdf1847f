/*
 * Main hub of the credit feature: it shows the player's nickname and token balance and routes its
 * buttons to the withdraw, wheel, jackpot, achievement and record panels, the share action and a
 * bonus reward ad. Both labels are refreshed from DataClassHandler<CreditLocalData>.data, once on
 * open and again whenever the token-update or user-info event fires. A finished bonus ad updates
 * the local bonus data and submits the daily video mission to the server.
 */
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
    public class CreditMainPanel : AbstractPanel
    {
        [SerializeField] private Image m_ImgPortrait;
        [SerializeField] private Text m_TxtName;
        [SerializeField] private Text m_TxtTokens;
        [SerializeField] private Button m_BtnWithdraw;
        [SerializeField] private Button m_BtnWheel;
        [SerializeField] private Button m_BtnJackpot;
        [SerializeField] private Button m_BtnMoreAd;
        [SerializeField] private Button m_BtnShare;
        [SerializeField] private Button m_BtnAchieve;
        [SerializeField] private Button m_BtnReport;
        [SerializeField] private Button m_BtnBack;

        protected override void OnUIInit()
        {
            m_BtnWithdraw.onClick.AddListener(OnClickWithDraw);
            m_BtnWheel.onClick.AddListener(OnClickWheel);
            m_BtnJackpot.onClick.AddListener(OnClickJackpot);
            m_BtnMoreAd.onClick.AddListener(OnClickMoreAd);
            m_BtnShare.onClick.AddListener(OnClickShare);
            m_BtnAchieve.onClick.AddListener(OnClickAchievement);
            m_BtnReport.onClick.AddListener(OnClickReport);
            m_BtnBack.onClick.AddListener(OnClickBack);

            // The report button is hidden from the start, so its record-panel handler is only
            // reachable if something enables the button again.
            m_BtnReport.gameObject.SetActive(false);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            // Events are registered on open, and each handler is then called directly with key 0
            // so the labels show current data before any event arrives.
            RegisterEvent<CreditEventID>(CreditEventID.OnCreditPtUpdate, OnTokenUpdate);
            RegisterEvent<CreditEventID>(CreditEventID.OnCreditUserInfoFetched, OnUserInfoUpdate);
            OnTokenUpdate(0);
            OnUserInfoUpdate(0);
        }

        protected override void OnClose()
        {
            base.OnClose();
        }

        private void OnTokenUpdate(int key, params object[] args)
        {
            m_TxtTokens.text = string.Format("{0}", DataClassHandler<CreditLocalData>.data.strPt);
        }

        private void OnUserInfoUpdate(int key, params object[] args)
        {
            string strName = string.Format("{0}", DataClassHandler<CreditLocalData>.data.nickname);
            // Any 游客 in the stored nickname is displayed as 用户; Replace returns a new string, so
            // the stored nickname itself is left unchanged.
            m_TxtName.text = strName.Replace("游客", "用户");
        }

        private void OnClickWithDraw()
        {
            UIMgr.S.OpenTopPanel(CreditUI.CreditWithdrawPanel);
        }

        private void OnClickWheel()
        {
            UIMgr.S.OpenTopPanel(CreditUI.CreditWheelPanel);
        }

        private void OnClickJackpot()
        {
            UIMgr.S.OpenTopPanel(CreditUI.CreditJackpotPanel);
        }

        private void OnClickMoreAd()
        {
            // The bonus ad is offered while bonusCount is under the daily limit; past it the
            // player is told to come back tomorrow.
            if (DataClassHandler<CreditLocalData>.data.bonusCount < TDCreditConstTable.GetKeyInt("DAILY_BONUS_COUNT"))
            {
                // The ad is forced to show under the MainReward placement, and its outcome is
                // delivered to OnAdFinishedEvent.
                AdDisplayer.Builder()
                    .SetOnAdShowResultCallback(OnAdFinishedEvent)
                    .SetForceShow(true)
                    .SetPlacementID("MainReward")
                    .Show("CreditBonusReward");
            }
            else
            {
                FloatMessage.S.ShowMsg(TDCreditLanguageTable.GetFormat("WarningTomorrow"));
            }
        }

        private void OnClickShare()
        {
            CreditMgr.S.DoShare();
        }

        private void OnClickAchievement()
        {
            UIMgr.S.OpenTopPanel(CreditUI.CreditAchievementPanel);
        }

        private void OnClickBack()
        {
            CloseSelfPanel();
        }

        private void OnClickReport()
        {
            UIMgr.S.OpenTopPanel(CreditUI.CreditPopRecordPanel);
        }

        private void OnAdFinishedEvent(bool isShowSuccess, bool isRewardSuccess, bool isClickAd, string rewardID)
        {
            // Only an ad that was both shown and rewarded counts; otherwise the bonus data and
            // missions stay untouched, whatever the click flag says.
            if (isShowSuccess && isRewardSuccess)
            {
                DataClassHandler<CreditLocalData>.data.DoAdBonus();
                CreditServerMgr.S.MissionSubmit("daily_videoreward");
            }
        }
    }
}
