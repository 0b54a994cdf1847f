/*
 * Fetches an integer rate from remote config and makes one random roll against it to decide
 * whether IsKSReward becomes true. The flag starts false and is only ever set to true. It
 * therefore stays false on any failure, and nothing in this class clears it once set.
 */
using System;
using UnityEngine;
using Proyecto26;
using LitJson;

namespace Ixberex
{
    /// <summary>
    /// KS奖励概率的K
    /// </summary>
    public class CreditRCKSRewardHandler : CreditRCHandler
    {
        private string m_Key = "ksreward_rate";
        /// <summary>
        /// This field is only used for the comparison after the fetch; no property exposes it.
        /// </summary>
        private int m_KSRewardRate = 0;

        private bool m_KsReward = false;
        public bool IsKSReward
        {
            get { return m_KsReward; }
        }
        public CreditRCKSRewardHandler(string key)
        {
            m_Key = key;
        }
        /// <summary>
        /// 获取KS奖励概率
        /// </summary>
        /// <param name="channelId"></param>
        public override void Init(string channelId)
        {
            base.Init(channelId);
            FetchKSReward(channelId);
        }

        void FetchKSReward(string channelId = "all")
        {
            RestClient.Request(TSingleton<CreditRemoteConfMgr>.S.GetRequestHelper_Get(m_Key, channelId)).Then(response =>
            {
                if (response.StatusCode == 200 && string.IsNullOrEmpty(response.Error))
                {
                    var data = JsonMapper.ToObject<RemoteConfResponse>(response.Text);
                    if (data != null && data.success)
                    {
                        m_KSRewardRate = int.Parse(data.data.v);
                        // Example: with a rate of 30, the flag is set when the roll falls below
                        // 30. The roll happens once per successful fetch.
                        var roll = RandomHelper.Range(0, 100);
                        // The > 0 test means a zero or negative rate never sets the flag, whatever
                        // the roll.
                        if (m_KSRewardRate > 0 && roll < m_KSRewardRate)
                        {
                            UnityEngine.Debug.LogError("DOREWARDKS");
                            m_KsReward = true;
                        }
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError(response.StatusCode + " >>> " + response.Error);
                }
            }, reject =>
            {
                UnityEngine.Debug.LogError(reject.Message);
            }).Catch(e => UnityEngine.Debug.LogError(e));
        }
    }
}
