/*
 * Wraps the credit-server calls. Each public method checks that CreditLocalData holds a userId,
 * and most return silently when it does not; otherwise the call is forwarded to the
 * CreditHttpHandler with a callback. Callbacks accept a reply only through IsResponeseCodeOk and a
 * non-null payload. Accepted replies update CreditLocalData (coin count, user, withdraw,
 * achievement or store data), broadcast a CreditEventID through EventSystem for listeners such as
 * CreditTaskMgr, and often ask the coin-damping handler to recompute. Init must run first, since
 * it reads the device id, creates the HTTP handler and fetches server time. InitUserInfo then
 * either registers a new user or reloads the stored one.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;
using Ixberex;
using UnityEngine.Networking;
using UnityEngine.SocialPlatforms;
using SydaTia.Game;

namespace Ixberex
{
    public class CreditServerMgr : TSingleton<CreditServerMgr>
    {

        /// <summary>
        /// Device id from DeviceID.Get, set in Init; empty until then.
        /// </summary>
        string m_UUID = "";
        public string uuId
        {
            get
            {
                return m_UUID;
            }
        }

        /// <summary>
        /// Created in Init, and every request method dereferences it, so calling any of them before
        /// Init throws.
        /// </summary>
        CreditHttpHandler m_HttpHandler;
        public CreditHttpHandler HttpHandler
        {
            get
            {
                return m_HttpHandler;
            }
        }

        public void Init()
        {
            m_UUID = DeviceID.Get();
            Log.i(">>>>>>" + m_UUID);

            // The login hook is added only while no WeChat id is stored. On login it tries to bind
            // and saves the id. If no userId exists yet, BindUserWechat returns early, but the
            // saved id is later bound by HandleUserData.
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.wechatId))
            {
                WeShareMgr.OnLoginSuccess += delegate(string str)
                {
                    S.BindUserWechat(CreditHttpConfig.wxAppid, str);
                    DataClassHandler<CreditLocalData>.data.wechatId = str;
                    DataClassHandler<CreditLocalData>.data.SetDataDirty();
                    Log.e(">>>>>>" + str);
                };
            }
            // The handler has to exist before GetServerTime, which uses it right away.
            m_HttpHandler = new CreditHttpHandler();
            GetServerTime();
        }

        /// <summary>
        /// Only CODE_OK passes. Other codes are logged with msg URL-unescaped, so "not%20found"
        /// logs as "not found".
        /// </summary>
        bool IsResponeseCodeOk(int code, string msg)
        {
            if (code == (int)CreditResponseDataCode.CODE_OK)
            {
                return true;
            }
            else
            {
                Debug.LogError( "" + code + " - " + System.Uri.UnescapeDataString(msg));
                return false;
            }
        }

        #region User
        /// <summary>
        /// With no stored userId a new account is made, by WeChat when a code is given and as a
        /// guest otherwise. With a stored userId the account is reloaded instead.
        /// </summary>
        public void InitUserInfo(string wechatCode)
        {
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.userId))
            {
                if (!string.IsNullOrEmpty(wechatCode))
                {
                    RegisterWechat(CreditHttpConfig.wxAppid, wechatCode);
                }
                else
                {
                    RegisterGuest();
                }
            }
            else
            {
                GetUserInfo();
            }
        }

        /// <summary>
        /// Asks for page 1 of 30 records of one mission over the given days.
        /// HandleCompletionCountQuery then broadcasts only the total.
        /// </summary>
        public void QueryCompletionRecordCount(string missionId = null, int days = 1)
        {
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.userId))
            {
                return;
            }
            m_HttpHandler.QueryMissionRecord(DataClassHandler<CreditLocalData>.data.userId, HandleCompletionCountQuery, missionId, days, 30, 1);
        }

        /// <summary>
        /// Uses no mission filter and a days value of 0. The returned records go into achievement
        /// data through HandleGlobalMissionQuery.
        /// </summary>
        public void QueryGlobalMissionCompletion(int size = 30, int index = 1)
        {
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.userId))
            {
                return;
            }
            m_HttpHandler.QueryMissionRecord(DataClassHandler<CreditLocalData>.data.userId, HandleGlobalMissionQuery, null, 0, size, index);
        }

        public void GetServerTime()
        {
            // The health-check reply string is used as server time; a null or empty reply leaves
            // HttpTime unchanged.
            m_HttpHandler.HealthCheck((str) =>
            {
                if (!string.IsNullOrEmpty(str))
                {
                    TSingleton<HttpTime>.S.ResetTime(str);
                }
            });
        }

        public void RegisterGuest()
        {
            m_HttpHandler.RegisterGuest(HandleUserData);
        }

        public void RegisterWechat(string appId, string code)
        {
            // Registers through the social overload with type "wechat". Success updates data as
            // HandleUserData does, but without the WeChat rebind or the reward-step recalculation.
            m_HttpHandler.RegisterGuest(appId, code, "wechat", (data) =>
            {
                if (IsResponeseCodeOk(data.code, data.msg) && data.data != null)
                {
                    DataClassHandler<CreditLocalData>.data.UpdateNetData(data.data);
                    TSingleton<EventSystem>.S.Send((int)CreditEventID.OnCreditUserInfoFetched);
                    if (!string.IsNullOrEmpty(data.data.id))
                    {
                        TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("user", data.data.id);
                    }
                }
                else
                {
                    // On any failure the user is told the WeChat bind failed and a guest account
                    // is registered instead, so a user id is still obtained.
                    TSingleton<FloatMessage>.S.ShowMsg("微信绑定失败");
                    RegisterGuest();
                }
            });
        }

        public void BindUserWechat(string appId, string code)
        {
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.userId))
            {
                return;
            }
            // The reply goes through HandleUserData, which reloads the user record.
            m_HttpHandler.BindSocial(appId, DataClassHandler<CreditLocalData>.data.userId, code, "wechat", HandleUserData);
        }

        #region Test Shell
        public void GetUserInfo()
        {
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.userId))
            {
                return;
            }
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("get_info_pull_user", "0");
            m_HttpHandler.GetUserInfo(DataClassHandler<CreditLocalData>.data.userId, HandleUserData);
        }

        /// <summary>
        /// Shared callback for guest registration, WeChat binding and user-info fetches.
        /// </summary>
        void HandleUserData(CreditHttpPortData.UserDataReceive data)
        {
            if (IsResponeseCodeOk(data.code, data.msg) && data.data != null)
            {
                DataClassHandler<CreditLocalData>.data.UpdateNetData(data.data);
                TSingleton<EventSystem>.S.Send((int)CreditEventID.OnCreditUserInfoFetched);
                if (!string.IsNullOrEmpty(data.data.id))
                {
                    TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("user", data.data.id);
                    
                    // Binds when the server record has an empty wechat_appid but a WeChat id is
                    // stored locally. The bind reply comes back here, and once the server reports
                    // an appid the rebinding stops.
                    if (!string.IsNullOrEmpty(data.data.wechat_appid) == false && !string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.wechatId))
                    {
                        BindUserWechat(CreditHttpConfig.wxAppid, DataClassHandler<CreditLocalData>.data.wechatId);
                    }
                }
                // Runs on every accepted reply, including one whose id is empty.
                TSingleton<CreditRemoteConfMgr>.S.coinDampingHandler.CalcRewardStep();
            }
        }
        #endregion

        #endregion

        #region Mission

        public void GetMissionInfo()
        {
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.userId))
            {
                return;
            }
            m_HttpHandler.GetMissioninfo(DataClassHandler<CreditLocalData>.data.userId, UpdateMissions);
        }


        /// <summary>
        /// Returns silently for unregistered users. On success the server's current_coin becomes
        /// the local count, OnCreditMissionVerified carries the SubData to CreditTaskMgr, and
        /// damping is recomputed. On failure the code goes to CreditTaskMgr.HandleMissionFailed.
        /// </summary>
        public void MissionSubmit(string missionId, int bonus = 0, int cost = 0, int multiple = 1)
        {
            //用户未注册
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.userId))
            {
                return;
            }
         
            m_HttpHandler.MissionSubmit(DataClassHandler<CreditLocalData>.data.userId, missionId, (data) =>
            {
				if (IsResponeseCodeOk(data.code, data.msg) && data.data != null)
				{
					DataClassHandler<CreditLocalData>.data.SetPtCount(data.data.current_coin);

					TSingleton<EventSystem>.S.Send((int)CreditEventID.OnCreditMissionVerified,
						data.data);

                    TSingleton<CreditRemoteConfMgr>.S.coinDampingHandler.GetCoinDampingLvl(false);
                }
				else
				{
					TSingleton<CreditTaskMgr>.S.HandleMissionFailed(data.code, missionId);
				}
            }, bonus, cost, multiple);
        }

        /// <summary>
        /// Unlike the overload above, this one sends no event and does not route failures to
        /// CreditTaskMgr. The callback always runs: with null when no user is registered, otherwise
        /// with the raw reply, even a failed one.
        /// </summary>
        public void MissionSubmit(string missionId, int bonus, Action<CreditHttpPortData.Mission_Submit.DataReceive> receive)
        {
            //用户未注册
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.userId))
            {
                receive?.Invoke(null);
                receive = null;
                return;
            }
            m_HttpHandler.MissionSubmit(DataClassHandler<CreditLocalData>.data.userId, missionId, (data) =>
            {
                if (IsResponeseCodeOk(data.code, data.msg) && data.data != null)
                {
                    DataClassHandler<CreditLocalData>.data.SetPtCount(data.data.current_coin);
                    TSingleton<CreditRemoteConfMgr>.S.coinDampingHandler.GetCoinDampingLvl(false);
                }

                receive?.Invoke(data);
                // Clearing the captured delegate stops a second run of this closure from calling
                // the caller again.
                receive = null;
            }, bonus, 0, 1);
        }

        public void MissionSubmitMultple(string missionId, string recordId)
        {
            //用户未注册
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.userId) || string.IsNullOrEmpty(missionId) || string.IsNullOrEmpty(recordId))
            {
                return;
            }
            // The multiple is fixed at 2; an accepted reply sends OnCreditMissionDoubled.
            m_HttpHandler.MissionSubmitMultiple(DataClassHandler<CreditLocalData>.data.userId, missionId, recordId, HandleMissionRewardMultiple, 2);
        }

        public void MissionSubmitCost(int costSum, Action<bool> success)
        {
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.userId))
            {
                return;
            }

            // Submits a spend as mission "bouns_cost" with bonus 0 and cost costSum. When no user
            // is registered, success is never called.
            m_HttpHandler.MissionSubmit(DataClassHandler<CreditLocalData>.data.userId, "bouns_cost", (data) =>
            {
                if (IsResponeseCodeOk(data.code, data.msg) && data.data != null)
                {
                    DataClassHandler<CreditLocalData>.data.SetPtCount(data.data.current_coin);
					TSingleton<EventSystem>.S.Send((int)CreditEventID.OnCreditMissionVerified,
						data.data);
                    success(true);
                }
                else
                {
                    success(false);
                }
            }, 0, costSum, 1);
        }

        public void QueryMissionCompletion(Action<CreditHttpPortData.Mission_Query.DataReceive> handler, string missionId = null, int days = 1, int size = 30, int index = 1)
        {
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.userId))
            {
                return;
            }
            m_HttpHandler.QueryMissionRecord(DataClassHandler<CreditLocalData>.data.userId, handler, missionId, days, size, index);
        }
        #region Test Shell
        /// <summary>
        /// Sends the whole reply, not data.data, because CreditTaskMgr casts the first event
        /// argument to Get_Mission_Info.DataReceive.
        /// </summary>
        void UpdateMissions(CreditHttpPortData.Get_Mission_Info.DataReceive data)
        {
            if (IsResponeseCodeOk(data.code, data.msg) && data.data != null)
            {
                TSingleton<EventSystem>.S.Send((int)CreditEventID.OnCreditMissionInfoFetched, data);
            }
        }

        void HandleMissionRewardMultiple(CreditHttpPortData.Mission_Submit_Multi.DataReceive data)
        {
            if (IsResponeseCodeOk(data.code, data.msg) && data.data != null)
            {
                DataClassHandler<CreditLocalData>.data.SetPtCount(data.data.current_coin);
                TSingleton<EventSystem>.S.Send((int)CreditEventID.OnCreditMissionDoubled, data.data);

                TSingleton<CreditRemoteConfMgr>.S.coinDampingHandler.GetCoinDampingLvl(false);
            }
        }

        void HandleCompletionCountQuery(CreditHttpPortData.Mission_Query.DataReceive data)
        {
            if (IsResponeseCodeOk(data.code, data.msg) && data.data != null)
            {
                TSingleton<EventSystem>.S.Send((int)CreditEventID.OnCreditMissionCompletionQueried, data.data.total);
            }
        }

        void HandleGlobalMissionQuery(CreditHttpPortData.Mission_Query.DataReceive data)
        {
            if (IsResponeseCodeOk(data.code, data.msg) && data.data != null)
            {
                DataClassHandler<CreditLocalData>.data.achievementData.UpdateNetData(data.data.records);
            }
        }
        #endregion
        #endregion

        #region Withdraw

        /// <summary>
        /// Only userId and missionId are checked; the name and card id are sent as given.
        /// </summary>
        public void WithdrawRequest(string missionId, string realName, string cardId, string payRemark = "", string comment = "")
        {
            //用户未注册
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.userId) || string.IsNullOrEmpty(missionId))
            {
                return;
            }
            m_HttpHandler.WithdrawRequest(DataClassHandler<CreditLocalData>.data.userId, missionId, realName, cardId, HandleWithdraw, payRemark, comment);
        }

        public void GetWithdrawInfos()
        {
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.userId))
            {
                return;
            }
            m_HttpHandler.GetWithdrawInfo(DataClassHandler<CreditLocalData>.data.userId, RefreshWithdrawInfo);
        }

        /// <summary>
        /// Only checks its inputs: returns false when the user, gift or email is missing, and true
        /// otherwise.
        /// </summary>
        public bool RequestExchange(string giftId, string email, string contact = null, string comment = null)
        {
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.userId) || string.IsNullOrEmpty(giftId) || string.IsNullOrEmpty(email))
            {
                return false;
            }
            return true;
        }
        #region Test Shell
        void HandleWithdraw(CreditHttpPortData.Withdraw_Request.DataReceive data)
        {
            if (IsResponeseCodeOk(data.code, data.msg) && data.data != null)
            {
                // The server coin value is cast to int before it is stored.
                DataClassHandler<CreditLocalData>.data.SetPtCount((int)data.data.current_coin);
                TSingleton<EventSystem>.S.Send((int)CreditEventID.OnCreditWithdrawProgressed);

                TSingleton<CreditRemoteConfMgr>.S.coinDampingHandler.GetCoinDampingLvl(false);
            }
        }

        void RefreshWithdrawInfo(CreditHttpPortData.Get_Withdraw_Info.DataReceive data)
        {
            if (IsResponeseCodeOk(data.code, data.msg) && data.data != null)
            {
                DataClassHandler<CreditLocalData>.data.withdrawData.UpdateNetData(data.data.today_exchange_rate, data.data.missions);
            }
        }
        #endregion
        #endregion

        #region Invitation
        public void BindInviteCode(string code)
        {
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.userId))
            {
                return;
            }
            m_HttpHandler.BindInviteCode(DataClassHandler<CreditLocalData>.data.userId, code, HandleBindInviteCode);
        }

        public void GetInviteRecord()
        {
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.userId))
            {
                return;
            }
            m_HttpHandler.GetInviteRecord(DataClassHandler<CreditLocalData>.data.userId, false, HandleGetInviteRecord);
        }
        #region Test Shell

        /// <summary>
        /// Success stores the coins, shows the award toast and notifies listeners. Failure shows
        /// the server msg as-is in a popup, without the unescaping that the log applies.
        /// </summary>
        void HandleBindInviteCode(CreditHttpPortData.Bind_Invitation.DataReceive data)
        {
            if (IsResponeseCodeOk(data.code, data.msg) && data.data != null)
            {
                DataClassHandler<CreditLocalData>.data.SetPtCount(data.data.current_coin);
                TSingleton<FloatMessage>.S.ShowMsg(string.Format("成功受邀,奖励{0}元宝", data.data.award));
                TSingleton<EventSystem>.S.Send((int)CreditEventID.OnCreditInviteAward);

                TSingleton<CreditRemoteConfMgr>.S.coinDampingHandler.GetCoinDampingLvl(false);
            }
            else
            {
                TMonoSingleton<UIMgr>.S.OpenTopPanel<CreditUI>(CreditUI.CreditCommonPopPanel, null, string.Format("{0}", data.msg));
            }
        }

        void HandleGetInviteRecord(CreditHttpPortData.Get_Invitation_Record.DataReceive data)
        {
            if (IsResponeseCodeOk(data.code, data.msg) && data.data != null)
            {
                TSingleton<EventSystem>.S.Send((int)CreditEventID.OnCreditInviteInfoFetched, data.data);
            }
        }
        #endregion
        #endregion

        #region Activity

        /// <summary>
        /// Requires a registered user even though only ItemID is sent.
        /// </summary>
        public void HandleActivityStatus(string ItemID,Action<CreditHttpPortData.Get_Prize_Status.DataReceive> handler)
        {
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.userId) || string.IsNullOrEmpty(ItemID))
            {
                return;
            }
            m_HttpHandler.GetActivityStatus(ItemID, handler);
        }
        
        public void HandleActivitysStatus(string ItemID,Action<CreditHttpPortData.Get_Prizes_Status.DataReceive> handler)
        {
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.userId) || string.IsNullOrEmpty(ItemID))
            {
                return;
            }
            m_HttpHandler.GetActivitysStatus(ItemID, handler);
        }

        public void ReportCollectPrize(string ItemID,Action<CreditHttpPortData.Report_Collect_Prize.DataReceive> handler)
        {    //用户未注册
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.userId) || string.IsNullOrEmpty(ItemID))
            {
                return;
            }
            m_HttpHandler.ReportCollectPrize(DataClassHandler<CreditLocalData>.data.userId, ItemID, handler);
        }
        
        public void ReportClaimPrize(string prize_id,Action<CreditHttpPortData.Report_Claim_Prize.DataReceive> handler)
        {    //用户未注册
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.userId) || string.IsNullOrEmpty(prize_id))
            {
                return;
            }
            m_HttpHandler.ReportClaimPrize(DataClassHandler<CreditLocalData>.data.userId, prize_id, handler);
        }
        
        /// <summary>
        /// Only a registered user is required; key and value are sent without checks.
        /// </summary>
        public void StoreUserData(String key, String value,Action<CreditHttpPortData.Store_Data.DataReceive> handler)
        {    //用户未注册
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.userId))
            {
                return;
            }
            m_HttpHandler.StoreUserData(DataClassHandler<CreditLocalData>.data.userId, key, value, handler);
        }

        public void RetrieveUserData(Action<CreditHttpPortData.Retrieve_Data.DataReceive> handler = null)
        {    //用户未注册
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.userId))
            {
                return;
            }
			// A response counts only when it is non-null and has code 0, and otherwise the local
			// store data stays unchanged; the optional handler gets every reply.
			m_HttpHandler.RetrieveUserData(DataClassHandler<CreditLocalData>.data.userId, DataClassHandler<CreditLocalData>.data.creditServerStoreData.GetStoreKey(), data =>
			{
				if (data != null && data.code == (int)CreditResponseDataCode.CODE_OK)
				{
					DataClassHandler<CreditLocalData>.data.creditServerStoreData.UpdateInfo(data);
				}
				handler?.Invoke(data);
			});
        }
        
        #endregion
    }
}
