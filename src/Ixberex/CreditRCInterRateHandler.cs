/*
 * Fetches the interstitial ad play rate as an integer from remote config. The value is 50 until a
 * successful response replaces it.
 */
using UnityEngine;
using Proyecto26;
using LitJson;

namespace Ixberex
{
    /// <summary>
    /// 插屏广告播放概率的K
    /// </summary>
    public class CreditRCInterRateHandler : CreditRCHandler
    {
        private string m_Key = "inter_rate";
        private int m_InterRate = 50;

        public int InterRate
        {
            get { return m_InterRate; }
        }

        public CreditRCInterRateHandler(string key)
        {
            m_Key = key;
        }
        /// <summary>
        /// 获取插页广告播放概率
        /// </summary>
        /// <param name="channelId"></param>
        public override void Init(string channelId)
        {
            base.Init(channelId);
            // No argument is passed, so the request uses "all" and Init's channelId is not used.
            FetchInterRate();
        }

        void FetchInterRate(string channelId = "all")
        {
            RestClient.Request(TSingleton<CreditRemoteConfMgr>.S.GetRequestHelper_Get(m_Key, channelId)).Then(response =>
            {
                if (response.StatusCode == 200 && string.IsNullOrEmpty(response.Error))
                {
                    var data = JsonMapper.ToObject<RemoteConfResponse>(response.Text);
                    if (data != null && data.success)
                    {
                        // int.Parse throws on a non-numeric value, which leaves the previous rate
                        // in effect.
                        m_InterRate = int.Parse(data.data.v);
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
