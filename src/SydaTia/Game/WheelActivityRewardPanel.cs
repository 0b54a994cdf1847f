/*
 * Shows the piece prize won on the wheel and lets the player claim it by watching an ad. The open
 * argument is one comma-separated prize entry. Its first field picks the remote image and name,
 * and its fourth field gives the reward id. When the ad callback runs, the panel closes and one
 * piece plus a redeem record are added to the wheel data. The collect is reported to the credit
 * server when the piece count reaches the set size exactly.
 */
using System.Collections.Generic;
using DG.Tweening;
using Ixberex;
using TaurusXAdSdk.Api;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class WheelActivityRewardPanel : AbstractAnimPanel
    {
        [SerializeField]
        private Button m_BtnReward;

        [SerializeField]
        private Image m_ImgIcon;

        [SerializeField]
        private Text m_TxtTitle;

        [SerializeField]
        private AdMixViewView m_ADView;

        private int m_ID;

        private int m_RewardID;

        private ResLoader m_Loader;

        protected override void OnUIInit()
        {
            m_BtnReward.onClick.AddListener(OnClickAD);
            m_Loader = ResLoader.Allocate(GetType().Name);
            this.m_ADView.BindAdInterface("ActRewardMixView");
            // The button pulses 1.4, 1.2, 1.4 in 0.2 s steps. SetLoops(-1) repeats the sequence
            // without end.
            DG.Tweening.DOTween
                .Sequence()
                .Append(m_BtnReward.transform.DOScale(Vector3.one * 1.4f, 0.2f))
                .Append(m_BtnReward.transform.DOScale(Vector3.one * 1.2f, 0.2f))
                .Append(m_BtnReward.transform.DOScale(Vector3.one * 1.4f, 0.2f))
                .SetLoops(-1);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            // With no argument the panel keeps the id and reward id it had before.
            if (args == null || args.Length < 1) return;
            /* args[0] 
             * "1,gn_jiangpin_1,华为nova5Pro,1"
             *  活动奖品 id icon 奖品名称 奖品ID
             */
            List<string> data = Helper.String2ListString(args[0].ToString());
            m_ID = int.Parse(data[0]);
            // The remote list is 1-based by the entry's first field, so entry 1 reads index 0.
            CDNReward reconf = CreditRemoteConfMgr.S.CDNHandler.CDNConf.act_rewards[m_ID - 1];
            string iconUrl = reconf.rewardImg;
            string name = reconf.rewardName;
            // Entry 4 draws its reward id again on every open instead of using its fourth field.
            if (m_ID == 4)
            {
                m_RewardID = RandomHelper.Range(7, 9); //7 8
            }
            else
            {
                // For example, the entry "3,...,2" gives reward id 2.
                m_RewardID = int.Parse(data[3]);
            }
            CacheImageMgr.S.SetCDNIcon(m_ImgIcon, iconUrl, true);
            m_TxtTitle.text = string.Format("{0} 碎片 x1", name);

            // The bottom ad shown here is hidden again in OnClose.
            this.m_ADView.ShowAd(0, -20, AdPosition.Bottom);
        }

        void OnClickAD()
        {
            // The bool passed to the callback is not read. The reward is granted whenever the
            // callback runs.
            GameExtensions.PlayAd("ActivityGetReward", (bool click) =>
            {
                CloseSelfPanel();
                WheelActivityData wheelData = ActivityDataMgr.GetWheelActivityData();
                TDWheelActivityReward confData = TDWheelActivityRewardTable.GetData(m_RewardID);
                wheelData.AddItem(confData.pieceID, 1);
                wheelData.AddRedeemItemData(m_RewardID, CustomExtensions.GetTimeStamp());
                DataAnalysisMgr.S.CustomEvent("activity_fragment_video", "");
                string missionKey = ActivityDataMgr.GetWheelActivityData().GetRemoteReward(confData.id);
                // The report is made only when the count equals pieceNum exactly. With pieceNum 5,
                // a count of 5 reports and a count of 6 does not.
                if (confData != null && !string.IsNullOrEmpty(missionKey) && confData.pieceNum == wheelData.GetDataByID(confData.pieceID).piece)
                {
                    CreditServerMgr.S.ReportCollectPrize(missionKey, data => { }
                    );
                }
            }, "Reward0");

        }

        protected override void OnClose()
        {
            this.m_ADView.HideAd();

        }

        public override BackKeyCodeResult OnBackKeyDown()
        {
            // The back key is consumed and the panel stays open.
            return BackKeyCodeResult.PROCESS_AND_BLOCK;
        }
    }
    
}
