/*
 * Runs the wheel activity screen. Init loads remote images and a color, wires the buttons and
 * fills the slots from a fixed prize list, and OnClickRoll runs a spin. A spin checks the network,
 * the daily count and the remaining days, then takes the next entry of the level's reward sequence
 * and uses up one count. It starts the highlight animation on the drawn reward straight away while
 * the server's mission submit is still pending. A server reply can change what the player sees
 * only by stopping that animation and restarting it on another slot. When the animation ends, the
 * button is enabled again and either the play panel or the reward panel opens.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using QuickEngine.Extensions;

namespace SydaTia.Game
{
    public class WheelRoot : MonoBehaviour
    {
        /// <summary>
        /// No slot carries this id, so GetIndexReward maps it to the fallback index 7.
        /// </summary>
        private int NOREWARD = 999;
        [SerializeField]
        private Button m_BtnRoll;

        [SerializeField]
        private Button m_BtnExchange;

        [SerializeField]
        private Button m_BtnMyReward;

        [SerializeField]
        private Button m_BtnRule;

        [SerializeField]
        private Image m_ImgWheelBg;

        [SerializeField]
        private Image m_ImgPieceRoot;

        [SerializeField]
        private Text m_TxtCount;

        [SerializeField]
        private Text m_TxtCountTitle;

        /// <summary>
        /// Init reads confLst by slot position and SetHighIndex wraps at 8, so the list must hold
        /// eight slots in confLst order.
        /// </summary>
        [SerializeField]
        private List<WheelPrefeb> m_Prefebs;

        [SerializeField]
        private Transform m_ImgHighlight;

        private WheelActivityData m_WheelActivityData;
        private ResLoader m_Loader;
        /// <summary>
        /// The first field is a 1-based index into the remote reward list and the fourth is the
        /// reward id. Slot i shows entry i, and the name shown comes from remote config rather than
        /// the third field.
        /// </summary>
        private List<string> confLst = new List<string>
        {
            "1,gn_jiangpin_1,华为nova5Pro,1",
            "2,gn_jiangpin_2,蓝牙音箱,5",
            "3,gn_jiangpin_3,苏泊尔电饭煲,2",
            "4,gn_jiangpin_4,元宝大礼包,7",
            "5,gn_jiangpin_5,小米扫地机器人,3",
            "6,gn_jiangpin_6,运动双肩包,4",
            "7,gn_jiangpin_7,百雀羚抗皱套装,6",
            "8,gn_jiangpin_8,幸运大礼包,8",
        };
        public void Init()
        {
            m_Loader = ResLoader.Allocate(GetType().Name);

            CacheImageMgr.S.SetCDNIcon(m_ImgWheelBg, CreditRemoteConfMgr.S.CDNHandler.CDNConf.act_WheelBg);
            CacheImageMgr.S.SetCDNIcon(m_BtnRoll.GetComponent<Image>(), CreditRemoteConfMgr.S.CDNHandler.CDNConf.act_wheelBtn);
            CacheImageMgr.S.SetCDNIcon(m_BtnExchange.GetComponent<Image>(), CreditRemoteConfMgr.S.CDNHandler.CDNConf.act_tubiao_duijiang);
            CacheImageMgr.S.SetCDNIcon(m_BtnMyReward.GetComponent<Image>(), CreditRemoteConfMgr.S.CDNHandler.CDNConf.act_tubiao_jiangp);
            CacheImageMgr.S.SetCDNIcon(m_BtnRule.GetComponent<Image>(), CreditRemoteConfMgr.S.CDNHandler.CDNConf.act_tubiao_guizhe);
            CacheImageMgr.S.SetCDNIcon(m_ImgPieceRoot, CreditRemoteConfMgr.S.CDNHandler.CDNConf.act_pieceRoot, false);

            // A single remote hex color is used for both the title and the count.
            m_TxtCountTitle.color = CreditRemoteConfMgr.S.CDNHandler.CDNConf.act_titleColor.HexToColor();
            m_TxtCount.color = m_TxtCountTitle.color;
            m_WheelActivityData = ActivityDataMgr.GetWheelActivityData();
            m_BtnRoll.onClick.AddListener(OnClickRoll);
            m_BtnExchange.onClick.AddListener(() =>
            {
                // Exchange opens only once the remaining days are zero or below. Before that it
                // shows the not-yet message.
                if (ActivityDataMgr.GetWheelActivityData().GetRemainDay() > 0)
                {
                    FloatMessage.S.ShowMsg("还未到兑换时间");
                    return;
                }
                DataAnalysisMgr.S.CustomEvent("click_activity_redeem", "0");
                UIMgr.S.OpenTopPanel(WheelActUIID.ActivityRedeemPanel);
            }
            );
            m_BtnMyReward.onClick.AddListener(() =>
            {
                DataAnalysisMgr.S.CustomEvent("activity_my_gift", "0");
                UIMgr.S.OpenTopPanel(WheelActUIID.ActivityRecordPanel);
            }
            );
            m_BtnRule.onClick.AddListener(() =>
            {
                DataAnalysisMgr.S.CustomEvent("click_activity_rule", "0");
                UIMgr.S.OpenTopPanel(WheelActUIID.ActivityRulePanel);
            });

            for (int i = 0; i < m_Prefebs.Count; i++)
            {
                m_Prefebs[i].SetReward(m_Loader, this.confLst[i]);
            }
        }

        public void OnOpen()
        {
            UpdateCount();
        }

        private void OnClickRoll()
        {
            if (!TMonoSingleton<GameplayMgr>.S.CheckisOnline())
            {
                FloatMessage.S.ShowMsg("请连接网络");
                return;
            }

            if (m_WheelActivityData.count >= m_WheelActivityData.GetMaxCount())
            {
                FloatMessage.S.ShowMsg("今日次数已用完，请明天再来！");
                return;
            }

            // Negative remaining days means the activity has ended. The spin is refused with no
            // message.
            if (m_WheelActivityData.GetRemainDay() < 0) return;

            // The level reward sequence is indexed by today's count before it is incremented. The
            // first spin of the day (count 0) uses entry 0, so the sequence must hold at least
            // GetMaxCount entries.
            int step = RewardStepControl.S.GetActivityStep();
            // The button stays disabled until SetHighIndex ends, which prevents a second spin
            // while one is running.
            SetBtnEnable(false);
            TDWheelActivity conf = TDWheelActivityTable.GetRewardsByLevel(step)[m_WheelActivityData.count];
            // The count is used up before the server answers, and a refused submit does not return
            // it.
            m_WheelActivityData.AddCount();
            UpdateCount();
            int reward = NOREWARD;
            IEnumerator coroutineMethod = null;
            // Outside the activity period the reward stays NOREWARD, and the spin lands on slot 7.
            if (ActivityDataMgr.GetWheelActivityData().IsDuring())
            {
                reward = conf.GetRandomReward(m_WheelActivityData.GetPassDay());
            }
            TDWheelActivityReward rewardConf = TDWheelActivityRewardTable.GetData(reward);
            // This reply may arrive before or after the animation starts below. The null checks on
            // coroutineMethod skip a restart when it has not started yet, and in that case the
            // start below reads whatever reward now holds.
            CreditServerMgr.S.HttpHandler.MissionSubmit(DataClassHandler<CreditLocalData>.data.userId, rewardConf.checkMission,
                submitData =>
                {
                    if (submitData != null && submitData.code == (int)CreditResponseDataCode.CODE_OK)
                    {
                        int pieceID = rewardConf.pieceID;
                        int pieceNum = rewardConf.pieceNum;
                        WheelActivityItemData pieceData = ActivityDataMgr.GetWheelActivityData().GetDataByID(pieceID);
                        // The stock check happens only when this piece would complete the set.
                        // With pieceNum 5, owning 4 pieces triggers the check and owning 3 sets
                        // NOREWARD.
                        if (pieceData != null && pieceData.piece >= pieceNum - 1)
                        {
                            string missionKey = ActivityDataMgr.GetWheelActivityData().GetRemoteReward(rewardConf.id);
                            if (!string.IsNullOrEmpty(missionKey))
                            {
                                // The drawn reward is kept so that a reply with stock left can put
                                // it back.
                                int withheldReward = reward;
                                // While the stock check is pending, a spin that has not started
                                // yet starts on the no-prize slot.
                                reward = NOREWARD;
                                CreditServerMgr.S.HandleActivityStatus(missionKey, dataReceive =>
                                {
                                    // A reply that is not OK leaves the running animation on the
                                    // slot it started with.
                                    if (dataReceive != null && dataReceive.code == (int)CreditResponseDataCode.CODE_OK)
                                    {
                                        // With stock left, the spin restarts from slot 0 and ends
                                        // on the drawn slot.
                                        if (dataReceive.data.rest_collect_number > 0)
                                        {
                                            if (coroutineMethod != null)
                                            {
                                                reward = withheldReward;
                                                // The restarted coroutine is not stored in
                                                // coroutineMethod, and the later null checks still
                                                // see the first one.
                                                StopCoroutine(coroutineMethod);
                                                StartCoroutine(SetHighIndex(GetIndexReward(reward)));
                                            }
                                        }
                                        else
                                        {
                                            DataAnalysisMgr.S.CustomEvent("WheelHack", pieceID.ToString());
                                            // With no stock left the spin is restarted on the
                                            // no-prize slot.
                                            if (coroutineMethod != null)
                                            {
                                                StopCoroutine(coroutineMethod);
                                                StartCoroutine(SetHighIndex(GetIndexReward(reward)));
                                            }
                                        }
                                    }
                                });
                            }
                            else
                            {
                                reward = NOREWARD;
                            }
                        }
                        else
                        {
                            // Without a restart, this change affects the spin only if this reply
                            // arrives before the animation starts.
                            reward = NOREWARD;
                        }
                    }
                    else
                    {
                        reward = NOREWARD;
                        // A spin that the server refuses is restarted on the no-prize slot.
                        if (coroutineMethod != null)
                        {
                            StopCoroutine(coroutineMethod);
                            StartCoroutine(SetHighIndex(GetIndexReward(reward)));
                        }
                    }
                }
                );
            // The spin uses the value reward holds at this moment. Later changes to reward reach
            // the animation only through the restarts above.
            coroutineMethod = SetHighIndex(GetIndexReward(reward));
            StartCoroutine(coroutineMethod);

            DataAnalysisMgr.S.CustomEvent("activity_draw_times", m_WheelActivityData.count.ToString());
        }

        private int GetIndexReward(int reward)
        {
            // 7 is the result for any reward with no slot. Slot 7's own reward, 8, also gives 7,
            // so it opens the same panel as NOREWARD.
            int index = 7;
            for (int i = 0; i < m_Prefebs.Count; i++)
            {
                if (m_Prefebs[i].GetReward() == reward)
                {
                    index = i; break;
                }
            }
            return index;
        }
        private void UpdateCount()
        {
            m_TxtCount.text = string.Format("{0}", m_WheelActivityData.GetRemainCount());
        }

        private IEnumerator SetHighIndex(int index)
        {
            yield return null;
            // Adding 48, which is six laps of eight, keeps the final position equal to index
            // because 48 % 8 is 0. Index 3 gives 51 and a last position of 51 % 8 = 3, with 52
            // highlights in total.
            int totalStep = index + 48;
            int currentIndex = 0;
            // The delay drops by 0.05 on each of the first 8 steps, from 0.40 to 0.05. It rises by
            // 0.05 on each of the last 8 steps back to 0.45. Since totalStep is at least 48, the
            // two phases never overlap.
            float time = 0.45f;
            while (currentIndex <= totalStep)
            {
                SetHighlightPos(currentIndex % 8);
                if(currentIndex < 8)
                {
                    time -= 0.05f;
                }
                if(currentIndex > totalStep - 8)
                {
                    time += 0.05f;
                }
                ++currentIndex;
                yield return new WaitForSeconds(time);
            }
            // The highlight rests on the final slot for one second before the result panel opens.
            yield return new WaitForSeconds(1f);

            SetBtnEnable(true);
            // Slot 7 opens the play panel. Any other slot passes its confLst entry to the reward
            // panel, which parses the same comma-separated fields.
            if (index == 7)
            {
                UIMgr.S.OpenTopPanel(WheelActUIID.PlayPanel);
            }
            else
            {
                UIMgr.S.OpenTopPanel(WheelActUIID.RewardPanel, null, confLst[index]);
            }
        }

        private void SetHighlightPos(int index)
        {
            for (int i = 0; i < m_Prefebs.Count; i++)
            {
                // Exactly one slot is lit, and an index outside the list lights none.
                m_Prefebs[i].SetHighLight(i == index);
            }
        }

        private void SetBtnEnable(bool enable)
        {
            // Only interactable is changed, so the listener stays attached while the button is
            // disabled.
            m_BtnRoll.interactable = enable;
        }
    }
}
