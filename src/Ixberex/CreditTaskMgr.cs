/*
 * Turns credit-server events into local task, achievement and sign-in state and into reward
 * panels. Init subscribes to three events. Mission info is applied only after both the
 * mission-info and coin-damping events have arrived. A verified mission submit is routed by its
 * mission id to a reward panel, the sign-in record, or a configured merge item, task or
 * achievement. CreditServerMgr calls HandleMissionFailed when a submit is rejected, so daily or
 * global count-limit codes still mark the matching sign-in, task or achievement locally.
 */
using System;
using UnityEngine;
using SydaTia.Game;
using Ixberex;



namespace Ixberex
{
    public class CreditTaskMgr : TSingleton<CreditTaskMgr>
    {
        /// <summary>
        /// Arguments of the latest mission-info event; only element 0 is read, as the
        /// Get_Mission_Info reply.
        /// </summary>
        object[] m_ArgsMissionInfo;
        /// <summary>
        /// Counts mission-info and coin-damping events together and is never reset. Once it reaches
        /// 2, every later event of either kind reapplies mission info.
        /// </summary>
        int m_FetchCount;

        public void Init()
        {
            TSingleton<EventSystem>.S.Register((int)CreditEventID.OnCreditMissionInfoFetched, OnCreditMissionInfoFetched);
            TSingleton<EventSystem>.S.Register((int)CreditEventID.OnCreditRemoteConfFetched_CoinDamp, OnCreditRemoteConfFetched_CoinDamp);
            TSingleton<EventSystem>.S.Register((int)CreditEventID.OnCreditMissionVerified, OnCreditMissionVerified);

            DataClassHandler<CreditLocalData>.data.taskData.RegisterHandlers();
        }

        [Obsolete]
        public void CheckAttended()
        {
            // Runs only for an attender whose attend period is over. The count is at least 1440
            // times a random 10 to 20; with a random 12 and a lower attenderNum that gives 17280.
            // The panel gets that count times 30 and times a random 0.5 to 0.6, then the attend
            // state resets.
            if (DataClassHandler<CreditLocalData>.data.taskData.isAttender && DataClassHandler<CreditLocalData>.data.taskData.AttendOverDay())
            {
                int attenders = Mathf.Max(DataClassHandler<CreditLocalData>.data.taskData.attenderNum, 1440 * RandomHelper.Range(10, 20));

                TMonoSingleton<UIMgr>.S.OpenTopPanel<CreditUI>(CreditUI.CreditJackpotPopPanel, null, attenders * 30, attenders * (RandomHelper.Range(0.5f, 0.6f)));
                DataClassHandler<CreditLocalData>.data.taskData.ResetAttend();
            }
        }

        #region Response Handler
        void OnCreditMissionInfoFetched(int key, params object[] args)
        {
            // The reply is stored before counting. If the coin-damping event came first, this
            // second event both supplies the data and triggers the update.
            m_ArgsMissionInfo = args;
            ++m_FetchCount;
            if (m_FetchCount >= 2)
            {
                UpdateMissionInfo();
            }
        }

        void OnCreditRemoteConfFetched_CoinDamp(int key, params object[] args)
        {
            // If this event arrives twice before any mission info, the count still reaches 2, but
            // UpdateMissionInfo returns early on the null arguments.
            ++m_FetchCount;
            if (m_FetchCount >= 2)
            {
                UpdateMissionInfo();
            }
        }

        void UpdateMissionInfo()
        {
            if (m_ArgsMissionInfo == null || m_ArgsMissionInfo.Length <= 0)
            {
                return;
            }
            var data = (CreditHttpPortData.Get_Mission_Info.DataReceive)m_ArgsMissionInfo[0];
            // Each server mission's bonus is written by limit_type. Global missions go into the
            // matching achievement recorder. Daily missions go into every task whose
            // RewardStepControl daily mission id equals the server id. Once and unknown types are
            // ignored.
            for (int i = 0; i < data.data.Count; i++)
            {
                switch (data.data[i].limit_type)
                {
                    case "global":                                                                 //成就
                        TDCreditAchievement achvData = TDCreditAchievementTable.GetAchievementConf(data.data[i].id);
                    // Here continue moves on to the next server mission, skipping missions without
                    // an achievement config.
                    if (achvData == null)
                    {
                        continue;
                    }
                    DataClassHandler<CreditLocalData>.data.achievementData.GetAchieveRecorder(achvData.id).UpdatePt((int)data.data[i].bonus);
                    break;
                    case "daily":                                                                 //任务
                        string curMissionId = data.data[i].id;
                    // Scans every configured task, so several tasks that map to the same server
                    // mission all get the bonus.
                    for (int j = 0; j < TDCreditTaskTable.dataList.Count; j++)
                    {
                        string taskId = TDCreditTaskTable.dataList[j].serverId;
                        if (TSingleton<RewardStepControl>.S.GetMissionDailyTask(taskId) != curMissionId)
                        {
                            continue;
                        }
                        //找到任务
                        TDCreditTask taskData = TDCreditTaskTable.GetTaskConf(taskId);
                        if (taskData == null)
                        {
                            continue;
                        }
                        DataClassHandler<CreditLocalData>.data.taskData.GetDailyMap()[taskData.id].UpdatePt((int)data.data[i].bonus);
                    }
                    break;
                    case "once":

                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Receives the SubData that CreditServerMgr sends with OnCreditMissionVerified after an
        /// accepted submit.
        /// </summary>
        void OnCreditMissionVerified(int key, params object[] args)
        {
            if (args == null || args.Length <= 0)
            {
                return;
            }
            CreditHttpPortData.Mission_Submit.SubData data = (CreditHttpPortData.Mission_Submit.SubData)args[0];

            if (data == null)
            {
                return;
            }

            // Exact ids are tried first. The default branch then matches substrings in order:
            // sign_, then egg without daily, then daily_dropcoin. So "sign_3" opens the
            // double-sign panel, while "golden_egg" opens the plain coin panel.
            switch (data.record.mission_id)
            {
                case "daily_dropcoin":
                    TMonoSingleton<UIMgr>.S.OpenTopPanel<UIID>(UIID.GetPropertyPanel, null, PropertyType.Coin, data.coin_delta, true, data.record.mission_id, data.record.id, null, "fortune_value_duoble_video");
                    break;
                case "daily_popcoin":
                    TSingleton<FloatMessage>.S.ShowMsg(string.Format("元宝+{0}", data.coin_delta));
                    break;
                case "egg":
                    TMonoSingleton<UIMgr>.S.OpenTopPanel<UIID>(UIID.GetPropertyPanel, null, PropertyType.Coin, data.coin_delta);
                    break;
                default:
                    if (data.record.mission_id.Contains("sign_"))
                    {
                        TMonoSingleton<UIMgr>.S.OpenTopPanel<UIID>(UIID.GetPropertyPanel, null, PropertyType.Coin, data.coin_delta, true, data.record.mission_id, data.record.id, null, "daily_sign_double");
                        // The first sign of the day records the sign. A sign after the daily one
                        // is already taken is recorded as the extra sign reward instead.
                        if (!DataClassHandler<CreditLocalData>.data.signData.isGetDaily())
                        {
                            DataClassHandler<CreditLocalData>.data.signData.DoSign();
                        }
                        else
                        {
                            DataClassHandler<PlayerInfoData>.data.SetGetExtraSignReward();
                        }
                        TSingleton<EventSystem>.S.Send((int)CreditEventID.OnCreditDoSign);
                    }
                    else if (data.record.mission_id.Contains("egg") && !data.record.mission_id.Contains("daily"))
                    {
                        TMonoSingleton<UIMgr>.S.OpenTopPanel<UIID>(UIID.GetPropertyPanel, null, PropertyType.Coin, data.coin_delta);
                    }
                    else if (data.record.mission_id.Contains("daily_dropcoin"))
                    {
                        TMonoSingleton<UIMgr>.S.OpenTopPanel<UIID>(UIID.GetPropertyPanel, null, PropertyType.Coin, data.coin_delta, true, data.record.mission_id, data.record.id);
                    }
                    else
                    {
                        CheckConfTaskCompletion(data);
                    }
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Looks the mission up in order (merge item, then task, then achievement) and stops at the
        /// first match. Merge items at level 1 or 2 match but show no panel.
        /// </summary>
        void CheckConfTaskCompletion(CreditHttpPortData.Mission_Submit.SubData data)
        {
            //合并的任务
            TDUpgradeItem itemData = TDUpgradeItemTable.GetServerItem(data.record.mission_id);
            if (itemData!=null)
            {
                if(itemData.level > 2)
                {
                    MergeItemData mergeItem = PlayerInfoMgr.GetUpgradeItemData(itemData.level);
                    TMonoSingleton<UIMgr>.S.OpenTopPanel<UIID>(UIID.GetPropertyPanel, null, PropertyType.Item, mergeItem.GetUnlockPrize(), true, data.record.mission_id, data.record.id, itemData.level, "pig_merge_double_video");
                }
                return;
            }

            //任务
            string originTaskId = HandleOriginMissionId(data.record.mission_id);
            // Task and achievement lookups use the id returned by HandleOriginMissionId, while the
            // merge lookup above uses the raw id.
            TDCreditTask taskData = TDCreditTaskTable.GetTaskConf(originTaskId);
            if (taskData != null)
            {
                DataClassHandler<CreditLocalData>.data.taskData.GetDailyMap()[taskData.id].GetReward();
                // The doubling option is offered only when the task config's canDouble is
                // positive; the achievement panel never offers it.
                TMonoSingleton<UIMgr>.S.OpenTopPanel<UIID>(UIID.GetPropertyPanel, null, PropertyType.Coin, data.record.bonus, taskData.canDouble > 0, data.record.mission_id, data.record.id, null, "task_double_video");
                return;
            }
            //成就
            TDCreditAchievement achvData = TDCreditAchievementTable.GetAchievementConf(originTaskId);
            if (achvData != null)
            {
                DataClassHandler<CreditLocalData>.data.achievementData.GetAchieveRecorder(achvData.id).GetReward();
                TMonoSingleton<UIMgr>.S.OpenTopPanel<UIID>(UIID.GetPropertyPanel, null, PropertyType.Coin, data.record.bonus, false, null, null, null, "task_double_video");
            }
        }


        #region MissionErrorCode
        /// <summary>
        /// Only the daily and global count-limit codes are handled; any other failure code does
        /// nothing here.
        /// </summary>
        public void HandleMissionFailed(int code, string missionId)
        {
            switch ((CreditResponseDataCode)code)
            {
                case CreditResponseDataCode.CODE_MISSION_DAILY_COUNT:
                    HandleDailyMissionFailed(missionId);
                    break;
                case CreditResponseDataCode.CODE_MISSION_GLOBAL_COUNT:
                    HandleGlobalMissionFailed(missionId);
                    break;
            }
        }

        // 全局成就任务请求失败操作
        private void HandleGlobalMissionFailed(string missionId)
        {
            // Hitting the global limit on a sign mission is treated as already signed. Both the
            // sign and the extra sign reward are recorded, and a popup tells the user.
            if (missionId.Contains("sign_"))
            {
                DataClassHandler<CreditLocalData>.data.signData.DoSign();
                DataClassHandler<PlayerInfoData>.data.SetGetExtraSignReward();
                TSingleton<EventSystem>.S.Send((int)CreditEventID.OnCreditDoSign);

                TMonoSingleton<UIMgr>.S.OpenTopPanel<CreditUI>(CreditUI.CreditCommonPopPanel, null, "今天已经签过到啦,请勿重复签到");
            }
            else
            {
                // For an achievement, the limit is taken to mean the reward was already given, so
                // the recorder is marked rewarded.
                TDCreditAchievement achvData = TDCreditAchievementTable.GetAchievementConf(missionId);
                if (achvData != null)
                {
                    DataClassHandler<CreditLocalData>.data.achievementData.GetAchieveRecorder(achvData.id).GetReward();
                    TMonoSingleton<UIMgr>.S.OpenTopPanel<CreditUI>(CreditUI.CreditCommonPopPanel, null, "超出全局次数限制");
                }
            }
        }

        // 每日任务请求失败操作
        private void HandleDailyMissionFailed(string missionId)
        {
            // Coin-drop, pop-coin and egg missions change no local state. Sign missions are
            // recorded as signed. A configured daily task, found through HandleOriginMissionId, is
            // marked rewarded.
            Log.e("任务 失败操作  ID = " + missionId);
            bool IsGetReWard = false;
            if (missionId == "daily_dropcoin" || missionId == "daily_popcoin" || missionId == "egg")
            {
                IsGetReWard = true;
            }
            else if (missionId.Contains("sign_"))
            {
                DataClassHandler<CreditLocalData>.data.signData.DoSign();
                DataClassHandler<PlayerInfoData>.data.SetGetExtraSignReward();
                TSingleton<EventSystem>.S.Send((int)CreditEventID.OnCreditDoSign);

                TMonoSingleton<UIMgr>.S.OpenTopPanel<CreditUI>(CreditUI.CreditCommonPopPanel, null, "今天已经签过到啦,请勿重复签到");
            }
            else if (missionId.Contains("egg") && !missionId.Contains("daily"))
            {
                IsGetReWard = true;
            }
            else if (missionId.Contains("daily_dropcoin"))
            {
                IsGetReWard = true;
            }
            else
            {
                TDCreditTask taskData = TDCreditTaskTable.GetTaskConf(HandleOriginMissionId(missionId));
                if (taskData != null)
                {
                    DataClassHandler<CreditLocalData>.data.taskData.GetDailyMap()[taskData.id].GetReward();
                    IsGetReWard = true;
                }
            }
        }

        string HandleOriginMissionId(string messionId)
        {
            // Starts from CreditUtils' origin id. For ids containing daily with at least two
            // underscores it drops the last segment: "daily_task_3" becomes "daily_task", while
            // "daily_task" stays as it is.
            string outstr = CreditUtils.GetOriginMissionId(messionId);
            if (outstr.Contains("daily") && outstr.Contains("_") && outstr.IndexOf('_') != outstr.LastIndexOf('_'))
            {
                outstr = outstr.Substring(0, outstr.LastIndexOf('_'));
            }
            return outstr;
        }
        #endregion
    }
}
