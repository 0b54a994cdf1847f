/*
 * Fetches an integer control key from remote config, using the key supplied at construction and
 * the channel passed to Init, and exposes it as ControlKey. The value stays 0 until a response
 * arrives with HTTP 200, no error, success true and an integer value. The request is asynchronous,
 * so ControlKey can be read before it has been updated.
 */
using UnityEngine;
using Proyecto26;
using LitJson;

namespace Ixberex
{
    /// <summary>
    /// 审核服控制
    /// </summary>
    public class CreditRCControlHandler : CreditRCHandler
    {
        private string m_Key = "IsControl";
        private int m_ControlKey= 0;

        public int ControlKey
        {
            get { return m_ControlKey; }
        }
        public CreditRCControlHandler(string key)
        {
            m_Key = key;
        }

        /// <summary>
        /// 获取审核服控制Key
        /// </summary>
        /// <param name="channelId"></param>
        public override void Init(string channelId)
        {
            base.Init(channelId);
            FetchControlKey(channelId);
        }

        /// <summary>
        /// The "ios" default applies only to calls without an argument. Init always passes its own
        /// channelId.
        /// </summary>
        void FetchControlKey(string channelId = "ios")
        {
            RestClient.Request(TSingleton<CreditRemoteConfMgr>.S.GetRequestHelper_Get(m_Key, channelId)).Then(response =>
            {
                if (response.StatusCode == 200 && string.IsNullOrEmpty(response.Error))
                {
                    var data = JsonMapper.ToObject<RemoteConfResponse>(response.Text);
                    if (data != null && data.success)
                    {
                        UnityEngine.Debug.LogError(data.data.v);
                        // A non-integer value makes int.Parse throw before the assignment, so the
                        // previous key stays in place.
                        m_ControlKey = int.Parse(data.data.v);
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
