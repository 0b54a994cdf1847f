/*
 * Daily sign-in dialog with a top banner ad. Opening clears the task red point, registers for the
 * sign-checked event that supplies the current sign index, and sets up the sign items. A sign
 * press does nothing until that index is known. It then grants the day's reward directly, or after
 * a rewarded ad if today is already signed; in both cases it submits a sign mission, logs
 * analytics and closes the dialog.
 */
using SydaTia.Game;
using TaurusXAdSdk.Api;
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
    public class CreditSignPanel : AbstractAnimPanel
    {
        [SerializeField] private Button m_BtnClose;
        [SerializeField] private Button m_BtnSign;
        [SerializeField] private Text m_TxtBtnName;
        [SerializeField] private CreditSignContainer m_SignContainer;
        [SerializeField] private AdMixViewView m_AdView;

        private int m_SignId = -1;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_BtnClose.onClick.AddListener(OnClickClose);
            m_BtnSign.onClick.AddListener(OnClickSign);
            m_AdView.BindAdInterface("SignMixView");
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            OpenDependPanel<EngineUI>(EngineUI.MaskPanel);
            // Reset so that a sign press waits for a fresh sign-checked event.
            m_SignId = -1;
            EventSystem.S.Send(CreditEventID.OnCreditTaskRedPoint, false);
            RegisterEvent<CreditEventID>(CreditEventID.OnCreditSignChecked, UpdateButton);
            m_SignContainer.InitItems(this);
            int yOffset = Mathf.Abs((int)m_AdView.GetComponent<RectTransform>().anchoredPosition.y);
            m_AdView.ShowAd(0, yOffset, AdPosition.Top);
            // When neither the daily nor the extra reward has been taken, a sign is attempted at
            // once; it only goes through if m_SignId has already been set.
            if (!DataClassHandler<CreditLocalData>.data.signData.isGetDaily() && 
                !DataClassHandler<PlayerInfoData>.data.m_IsGetExtraSignReward)
            {
                OnClickSign();
            }
        }

        protected override void OnClose()
        {
            base.OnClose();
            m_AdView.HideAd();
        }

        private void OnClickClose()
        {
            CloseSelfPanel();
        }

        private void OnClickSign()
        {
            if (m_SignId >= 0)
            {
                if (!DataClassHandler<CreditLocalData>.data.signData.isGetDaily())
                {
                    GiveReward();
                    DataAnalysisMgr.S.CustomEvent("daily_sign", "sign");
                }
                else
                {
                    GameExtensions.PlayAd("extra_sign_reward", (click) =>
                    {
                        GiveReward();
                        DataAnalysisMgr.S.CustomEvent("daily_sign", "sign_by_ads");
                    }, "Reward0");
                }
            }
        }

        private void GiveReward()
        {
            int signId = DataClassHandler<CreditLocalData>.data.signData.signId;
            // Example: with signId 3, an unsigned day submits the mission for 4, while an ad sign
            // on an already signed day submits the mission for 3.
            int add = DataClassHandler<CreditLocalData>.data.signData.isGetDaily() ? 0 : 1; // 已签到状态下，再签就是广告签到
            CreditServerMgr.S.MissionSubmit(RewardStepControl.S.GetMissionSign(signId + add));
            DataAnalysisMgr.S.SatoriEvt_CheckIn((m_SignId + 1).ToString());
            // Clearing the index stops a second press from submitting again before the next
            // sign-checked event.
            m_SignId = -1;
            OnClickClose();
        }

        private void UpdateButton(int key, params object[] args)
        {
            if (args != null && args.Length > 0)
            {
                bool isSignable = (bool)args[0];
                bool isSignExtraAwarded = DataClassHandler<PlayerInfoData>.data.m_IsGetExtraSignReward;
                // Disabled only when today is already signed and the extra reward has already been
                // claimed.
                m_BtnSign.interactable = isSignable || !isSignExtraAwarded;
                // The label reads 双倍领取 while today is signed and the extra reward is still open,
                // and 奖励 otherwise.
                m_TxtBtnName.text = (!isSignable && !isSignExtraAwarded) ? "双倍领取" : "奖励";
                // args[1] is required whenever args[0] is present; a day already signed steps the
                // index back by one.
                m_SignId = int.Parse(args[1].ToString());
                m_SignId = isSignable ? m_SignId : m_SignId - 1;
            }
        }

        public override BackKeyCodeResult OnBackKeyDown()
        {
            CloseSelfPanel();
            // The back key closes the dialog and is not passed on.
            return BackKeyCodeResult.PROCESS_AND_BLOCK;
        }
    }
}
