/*
 * Fetches two "|"-separated integers from remote config and stores them as the CtrUp duration and
 * start values. Init forwards its channelId to the request. The defaults of 9 for duration and 4
 * for start remain until a successful response yields at least two numbers. A failed, rejected or
 * short response leaves both values as they were.
 */
using UnityEngine;
using Proyecto26;
using LitJson;
using System.Collections.Generic;

namespace Ixberex
{
    /// <summary>
    /// CtrUp出现频率的K
    /// </summary>
    public class CreditRCCtrUpHandler : CreditRCHandler
    {
        private string m_CtrUpKey = "ctrup_frequency";
        private int m_CtrUpStart = 4;
        private int m_CtrUpDuration = 9;

        public int ctrUpStart
        {
            get { return m_CtrUpStart; }
        }
        public int ctrUpDuration
        {
            get { return m_CtrUpDuration; }
        }
        public CreditRCCtrUpHandler(string key)
        {
            m_CtrUpKey = key;
        }
        /// <summary>
        /// 获取CtrUp出现频率
        /// </summary>
        /// <param name="channelId"></param>
        public override void Init(string channelId)
        {
            base.Init(channelId);
            FetchCTRFrequency(channelId);
        }

        void FetchCTRFrequency(string channelId = "all")
        {
            RestClient.Request(TSingleton<CreditRemoteConfMgr>.S.GetRequestHelper_Get(m_CtrUpKey, channelId)).Then(response =>
            {
                if (response.StatusCode == 200 && string.IsNullOrEmpty(response.Error))
                {
                    var data = JsonMapper.ToObject<RemoteConfResponse>(response.Text);
                    if (data != null && data.success)
                    {
                        List<int> ctrUpFrequency = Helper.String2ListInt(data.data.v, "|");
                        // At least two entries are required. With fewer, both values stay
                        // unchanged, and entries after the second are ignored.
                        if (ctrUpFrequency.Count > 1)
                        {
                            // The order is fixed: the first number is the duration and the second
                            // is the start. For example, "12|3" gives a duration of 12 and a start
                            // of 3.
                            m_CtrUpDuration = ctrUpFrequency[0];
                            m_CtrUpStart = ctrUpFrequency[1];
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
