/*
 * Fetches the full-screen ad cooldown as an integer from remote config. The built-in 40 stays in
 * place until a successful response replaces it.
 */
using UnityEngine;
using Proyecto26;
using LitJson;

namespace Ixberex
{
    /// <summary>
    /// 全屏广告CD的K
    /// </summary>
    public class CreditRCAdCDHandler : CreditRCHandler
    {
        private string m_CdKey = "fullad_cd";
        /// <summary>
        /// adCD returns this fallback while the request is pending, and after it fails or is
        /// rejected.
        /// </summary>
        private int m_AdCD = 40;

        public int adCD
        {
            get { return m_AdCD; }
        }
        public CreditRCAdCDHandler(string key)
        {
            m_CdKey = key;
        }
        /// <summary>
        /// 获取广告CD
        /// </summary>
        /// <param name="channelId"></param>
        public override void Init(string channelId)
        {
            base.Init(channelId);
            // FetchAdCD is called without arguments, so the request uses the "all" channel and
            // Init's channelId is not used.
            FetchAdCD();
        }

        void FetchAdCD(string channelId = "all")
        {
            RestClient.Request(TSingleton<CreditRemoteConfMgr>.S.GetRequestHelper_Get(m_CdKey, channelId)).Then(response =>
            {
                if (response.StatusCode == 200 && string.IsNullOrEmpty(response.Error))
                {
                    var data = JsonMapper.ToObject<RemoteConfResponse>(response.Text);
                    if (data != null && data.success)
                    {
                        // int.Parse throws on a non-numeric value, and in that case m_AdCD keeps
                        // its previous value.
                        m_AdCD = int.Parse(data.data.v);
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
