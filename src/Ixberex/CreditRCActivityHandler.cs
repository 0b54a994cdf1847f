/*
 * Fetches an activity key string from remote config and hands any non-empty value to the wheel
 * activity data for checking. Until a successful response arrives, ActivityKey returns the
 * built-in default. The request is sent once, from Init, and it completes asynchronously.
 */
using UnityEngine;
using Proyecto26;
using LitJson;
using SydaTia.Game;

namespace Ixberex
{
    /// <summary>
    /// 活动开关的K
    /// </summary>
    public class CreditRCActivityHandler : CreditRCHandler
    {
        private string m_Key = "activity_key";
        /// <summary>
        /// This is the value exposed while the fetch is pending, rejected or unsuccessful. How it
        /// is interpreted is up to CheckKey.
        /// </summary>
        private string m_ActivityKey = "20191205|2019-12-4|2019-12-10";

        public string ActivityKey
        {
            get { return m_ActivityKey; }
        }
        public CreditRCActivityHandler(string key)
        {
            m_Key = key;
        }
        /// <summary>
        /// 获取活动开关Key
        /// </summary>
        /// <param name="channelId"></param>
        public override void Init(string channelId)
        {
            base.Init(channelId);
            // No argument is passed, so the request always uses the "all" channel and the
            // channelId given to Init is not used.
            FetchActivity();
        }

        void FetchActivity(string channelId = "all")
        {
            RestClient.Request(TSingleton<CreditRemoteConfMgr>.S.GetRequestHelper_Get(m_Key, channelId)).Then(response =>
            {
                if (response.StatusCode == 200 && string.IsNullOrEmpty(response.Error))
                {
                    var data = JsonMapper.ToObject<RemoteConfResponse>(response.Text);
                    if (data != null && data.success)
                    {
                        // The value is stored before the emptiness check. An empty remote value
                        // still overwrites the default in ActivityKey, but it is not forwarded to
                        // CheckKey.
                        m_ActivityKey = data.data.v;
                        UnityEngine.Debug.LogError("activitykey:" + m_ActivityKey);
                        if (!string.IsNullOrEmpty(m_ActivityKey))
                        {
                            ActivityDataMgr.GetWheelActivityData().CheckKey(m_ActivityKey);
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
