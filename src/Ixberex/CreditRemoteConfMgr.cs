/*
 * Sets up remote configuration. Init fixes a gzip Content-Encoding header, then creates one
 * handler per config key. Some handlers are registered under the shared "all" channel and the rest
 * under the SDK channel id. Each handler is kept in a list, initialised with its channel and
 * exposed through a public field. GetRequestHelper_Get builds the GET request for one key and
 * channel, using the same header dictionary for every request.
 */
using System.Collections.Generic;
using UnityEngine;
using Proyecto26;
using System;

namespace Ixberex
{
    public class CreditRemoteConfMgr : TSingleton<CreditRemoteConfMgr>
    {
        public void Init()
        {

            // The add-or-overwrite keeps a repeated Init from throwing on a duplicate header key.
            if (!m_Headers.ContainsKey("Content-Encoding"))
            {
                m_Headers.Add("Content-Encoding", "gzip");
            }
            else
            {
                m_Headers["Content-Encoding"] = "gzip";
            }

            // Channel-specific handlers below use this id, while the handlers above use "all".
            string cId = CustomExtensions.GetSDKChannel();
            
            this.fullAdHandler = this.RegisterHandler("all", new CreditRCAdCDHandler("fullad_cd"));
            this.invitationHandler = this.RegisterHandler("all", new CreditRCInvitationHandler());
            this.coinDampingHandler = this.RegisterHandler("all", new CreditRCCoinDampHandler());
            this.activityHandler = this.RegisterHandler("all", new CreditRCActivityHandler("activity_key_new"));
            this.interRateHandler = this.RegisterHandler("all", new CreditRCInterRateHandler("inter_rate"));
            this.CDNHandler = this.RegisterHandler("all", new CreditRCCDNHandler("cdn_remote"));

            Debug.LogError("channelId:" + cId);
            //提现
            this.withdrawHandler = this.RegisterHandler(cId, new CreditRCWithdrawHandler());
            this.coinCtrHandler = this.RegisterHandler(cId, new CreditRCCtrUpHandler("ctrup_frequency"));
            this.fullCtrHandler = this.RegisterHandler(cId, new CreditRCCtrUpHandler("ctrup_frequency_full"));
            //广告展示策略
            this.adControlHandler = this.RegisterHandler(cId, new CreditRCADControlHandler("adcontrol"));
            this.controlHandler = this.RegisterHandler(cId, new CreditRCControlHandler("IsControl"));
        }
        /// <summary>
        /// Adds the handler to the list, calls its Init with the channel and returns it with its
        /// own type, so the caller can store it in a typed field.
        /// </summary>
        private T RegisterHandler<T>(string cId, T handler) where T : CreditRCHandler
        {
            m_LstHandlers.Add(handler);
            handler.Init(cId);
            return handler;
        }

        Dictionary<string, string> m_Headers = new Dictionary<string, string>();

        public CreditRCWithdrawHandler withdrawHandler;
        public CreditRCCtrUpHandler coinCtrHandler;
        public CreditRCCtrUpHandler fullCtrHandler;
        public CreditRCAdCDHandler fullAdHandler;
        public CreditRCInvitationHandler invitationHandler;
        public CreditRCCoinDampHandler coinDampingHandler;
        public CreditRCActivityHandler activityHandler;
        public CreditRCInterRateHandler interRateHandler;
        public CreditRCCDNHandler CDNHandler;
        public CreditRCADControlHandler adControlHandler;
        public CreditRCControlHandler controlHandler;

        List<CreditRCHandler> m_LstHandlers = new List<CreditRCHandler>();

        /// <summary>
        /// For key "inter_rate" and channel "all", the path is /v1/kv/{appName}/all/inter_rate,
        /// appended to remoteConfUrl. The request times out after 15 s and retries up to 3 times, 5
        /// s apart.
        /// </summary>
        public RequestHelper GetRequestHelper_Get(string key, string channelId)
        {
            string path = string.Format("/v1/kv/{0}/{1}/{2}", CreditHttpConfig.remoteConfAppName, channelId, key);
            return new RequestHelper
            {
                Uri = CreditHttpConfig.remoteConfUrl + path,
                Method = "GET",
                Timeout = 15,
                Retries = 3,
                RetrySecondsDelay = 5,
                ContentType = "application/json",
                Headers = m_Headers,
            };
        }
    }

}
