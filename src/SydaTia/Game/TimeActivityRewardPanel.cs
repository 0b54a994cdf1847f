/*
 * Shows the result of a rocket flight. On open it plays a spin-in animation, shows an ad at the
 * top, and displays either server coins or a gas amount scaled from the flight tier, crediting gas
 * at once. The double button works only after the spin ends; it plays a rewarded ad, claims the
 * reward again and closes the panel. Closing hides the ad and hands control back to the play panel
 * through OnReset.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Ixberex;

namespace SydaTia.Game
{
    public class TimeActivityRewardPanel : AbstractPanel
    {
        [SerializeField] TimeClose m_BtnClose;
        [SerializeField] Transform m_FrameRoot;
        [SerializeField] Button m_BtnDouble;
        [SerializeField] AdMixViewView m_ADView;
        [SerializeField] Text m_TxtReward;
        [SerializeField] Image m_ImgTitleCoin;
        [SerializeField] Image m_ImgTitleGas;

        private TimeActivityPlayPanel m_Panel = null;
        private int m_Reward = 0;
        private BigInteger m_RewardCount;
        private CreditHttpPortData.Mission_Submit.SubData m_HttpData = null;

        protected override void OnUIInit()
        {
            m_BtnClose.Btn.onClick.AddListener(OnClickClose);
            m_BtnDouble.onClick.AddListener(OnClickDouble);
            m_ADView.BindAdInterface("TimeRewardMixView");
        }

        protected override void OnPanelOpen(params object[] args)
        {
            if (args == null || args.Length < 0)
            {
                return;
            }
            // The ad's height offset is the absolute vertical anchored position of the ad view.
            int height = (int)Mathf.Abs(m_ADView.GetComponent<RectTransform>().anchoredPosition.y);
            m_ADView.ShowAd(0, height, TaurusXAdSdk.Api.AdPosition.Top);
            m_BtnDouble.enabled = false;
            m_FrameRoot.localRotation = Quaternion.identity;
            m_FrameRoot.localScale = Vector3.zero;
            m_FrameRoot.DOScale(Vector3.one, 0.5f);
            // Three full turns over 1.2 seconds. The double button stays disabled until they
            // finish.
            m_FrameRoot.DOLocalRotate(new Vector3(0f, 1080f, 0f), 1.2f, RotateMode.LocalAxisAdd).OnComplete(() => 
            {
                m_BtnDouble.enabled = true;
            });

            // Argument order: the play panel, the PropertyType, then SubData for coins or the int
            // tier for gas.
            m_Panel = (TimeActivityPlayPanel)args[0];
            PropertyType type = (PropertyType)args[1];
            m_ImgTitleCoin.gameObject.SetActive(type == PropertyType.Coin);
            m_ImgTitleGas.gameObject.SetActive(type == PropertyType.Gas);
            if (type == PropertyType.Coin)
            {
                m_HttpData = (CreditHttpPortData.Mission_Submit.SubData)args[2];
                m_RewardCount = m_HttpData.coin_delta;
            }
            else
            {
                // Gas is credited as soon as the panel opens. For coins, only the server's
                // coin_delta is displayed here.
                m_Reward = (int)args[2];
                GetReward();
            }
            m_TxtReward.text = string.Format("+{0}{1}", BigIntToShortHelper.BigToShortString(m_RewardCount, "", BigIntToShortHelper.ShortType.ShortLine), (type == PropertyType.Coin ? "元宝" : "铜钱"));
        }

        private void GetReward()
        {
            // With server data on activity count 2 or 4, claiming again calls MissionSubmitMultple
            // with the mission key and record id instead of adding gas.
            if (m_HttpData != null)
            {
                if (ActivityDataMgr.GetTimeActivityData().count == 2 || ActivityDataMgr.GetTimeActivityData().count == 4)
                {
                    string missionKey = "period_coin_1";
                    if (ActivityDataMgr.GetTimeActivityData().count == 4)
                    {
                        missionKey = "period_coin_2";
                    }
                    CreditServerMgr.S.MissionSubmitMultple(missionKey, m_HttpData.record.id);
                    return;
                }
            }
            AddGas();
        }

        private void AddGas()
        {
            // Integer math scales the gas supply by tier. For a supply of 30001, tier 1 gives
            // 15000, tier 3 gives 15000*3=45000, tier 4 gives 90003/2=45001, and tier 5 gives
            // 60002. Any result below 10000 is raised to 10000.
            m_RewardCount = TSingleton<MergeMgr>.S.GetGasSupplyVal();
            switch (m_Reward)
            {
                case 1:
                    m_RewardCount /= 2;
                    break;
                case 2:
                    m_RewardCount /= 2;
                    break;
                case 3:
                    m_RewardCount = m_RewardCount / 2 * 3;
                    break;
                case 4:
                    m_RewardCount = m_RewardCount * 3 / 2;
                    break;
                case 5:
                    m_RewardCount *= 2;
                    break;
            }
            if (m_RewardCount < 10000)
            {
                m_RewardCount = 10000;
            }
            PlayerInfoMgr.AddGas(m_RewardCount);
        }

        protected override void OnOpen()
        {
            m_BtnClose.OnOpen();
        }

        protected override void OnClose()
        {
            m_ADView.HideAd();
            // The play panel either resets for another launch or closes itself.
            m_Panel.OnReset();
            m_BtnClose.OnClose();
        }

        private void OnClickClose()
        {
            CloseSelfPanel();
        }

        private void OnClickDouble()
        {
            // The callback does not read isclick, so the reward is claimed again and the panel
            // closes whenever the ad callback fires.
            GameExtensions.PlayAd("TimeActivityReward", (isclick) =>
            {
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("time_double_video");
                GetReward();
                CloseSelfPanel();
            }, "Reward0");
        }

        public override BackKeyCodeResult OnBackKeyDown()
        {
            return BackKeyCodeResult.PROCESS_AND_BLOCK;
        }
    }
}
