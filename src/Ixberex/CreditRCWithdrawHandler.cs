/*
 * Decides whether withdrawal is enabled for this app build. The two channel ids tested in Init
 * enable it at once without any request. Every other channel fetches a "|"-separated list of app
 * versions under the key "withdraw" and enables withdrawal only if Application.version is in that
 * list. Enabling sets hasWithdraw and sends OnCreditRemoteConfFetched_Withdraw with the Withdraw
 * type name.
 */
using LitJson;
using Proyecto26;
using System;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// 提现开启根据版本号来决定。
    /// 字节跳动和本地渠道直接开启提现
    /// </summary>
    public class CreditRCWithdrawHandler : CreditRCHandler
    {
        private bool m_HasWithdraw = false;
        public bool hasWithdraw
        {
            get { return m_HasWithdraw; }
        }

        public override void Init(string channelId)
        {
            base.Init(channelId);
            // 字节跳动和本地渠道直接开启提现
            if(channelId == "bytedance" || channelId == "local")
            {
                OpenWithdraw();
                // Returning here skips the fetch entirely, so the remote version list never
                // applies to these channels.
                return;
            }

            FetchWithdrawState(channelId);
        }

        void FetchWithdrawState(string channelId = "all")
        {
            RestClient.Request(TSingleton<CreditRemoteConfMgr>.S.GetRequestHelper_Get("withdraw", channelId))
                .Then(response =>
                {
                    if (response.StatusCode == 200 && string.IsNullOrEmpty(response.Error))
                    {
                        var data = JsonMapper.ToObject<RemoteConfResponse>(response.Text);
                        if (data != null && data.success)
                        {
                            var versionList = Helper.String2ListString(data.data.v, "|");
                            // Contains needs an exact string match. For example, with
                            // "1.2.0|1.3.0", version 1.3.0 enables withdrawal and 1.3.1 does not.
                            if (versionList.Contains(Application.version))
                            {
                                OpenWithdraw();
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

        /// <summary>
        /// Both paths share this method, so the flag and the event always change together.
        /// </summary>
        void OpenWithdraw()
        {
            m_HasWithdraw = true;
            TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditRemoteConfFetched_Withdraw, CreditRemoteConfType.Withdraw.ToString());
        }
    }
}
