/*
 * Fetches a remote-config value under the key given at construction and turns it into an on/off
 * ad-control flag. Init runs the empty base Init and then sends an asynchronous REST request built
 * by CreditRemoteConfMgr. The flag changes only when that request returns HTTP 200 with no error
 * and a successful body, so ADControl reads false until then and after any failure.
 */
using UnityEngine;
using Proyecto26;
using LitJson;

namespace Ixberex
{
    /// <summary>
    /// 广告控制开关
    /// </summary>
    public class CreditRCADControlHandler : CreditRCHandler
    {
        /// <summary>
        /// The constructor always replaces this initializer with its argument.
        /// </summary>
        private string m_Key = "adcontrol";
        private bool m_IsADControl;

        public bool ADControl
        {
            get { return m_IsADControl; }
        }
        public CreditRCADControlHandler(string key)
        {
            m_Key = key;
        }
        /// <summary>
        /// 获取广告控制开关
        /// </summary>
        /// <param name="channelId"></param>
        public override void Init(string channelId)
        {
            base.Init(channelId);
            // The channel id is passed through, so the request is scoped to it rather than to the
            // default "all".
            FetchADControl(channelId);
        }

        void FetchADControl(string channelId = "all")
        {
            RestClient.Request(TSingleton<CreditRemoteConfMgr>.S.GetRequestHelper_Get(m_Key, channelId)).Then(response =>
            {
                if (response.StatusCode == 200 && string.IsNullOrEmpty(response.Error))
                {
                    var data = JsonMapper.ToObject<RemoteConfResponse>(response.Text);
                    if (data != null && data.success)
                    {
                        UnityEngine.Debug.LogError("adcontrol:" + data.data.v);
                        int controlKey = int.Parse(data.data.v);
                        // Any nonzero integer turns the flag on. For example, "0" gives false and
                        // "2" gives true. A non-integer value makes int.Parse throw before the
                        // assignment, so the flag keeps its previous value.
                        m_IsADControl = controlKey ==0? false: true;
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
