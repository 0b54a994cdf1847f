/*
 * Fetches two "|"-separated integers from remote config under the fixed key "invite_need": the
 * required invite count and the required coin amount. The defaults of 5 and 600000 apply until a
 * response with at least two numbers arrives. At that point both values are replaced and
 * OnCreditRemoteConfFetched_InviteNeed is sent, so listeners can read the new values.
 */
using LitJson;
using Proyecto26;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// 预审核的invitationHandler
    /// </summary>
    public class CreditRCInvitationHandler : CreditRCHandler
    {
        private int m_InviteCountNeed = 5;
        private int m_InviteCoinNeed = 600000;

        public int inviteCountNeed
        {
            get { return m_InviteCountNeed; }
        }

        public int inviteCoinNeed
        {
            get { return m_InviteCoinNeed; }
        }

        public override void Init(string channelId)
        {
            base.Init(channelId);
            // Called without arguments, so the channel is always "all".
            FetchInviteNeeds();
        }

        void FetchInviteNeeds(string channelId = "all")
        {
            RestClient.Request(TSingleton<CreditRemoteConfMgr>.S.GetRequestHelper_Get("invite_need", channelId))
                .Then(response =>
                {
                    if (response.StatusCode == 200 && string.IsNullOrEmpty(response.Error))
                    {
                        var data = JsonMapper.ToObject<RemoteConfResponse>(response.Text);
                        if (data != null && data.success)
                        {
                            var inviteNeeds = Helper.String2ListInt(data.data.v, "|");
                            // Fewer than two numbers leave both defaults in place and send no
                            // event. For example, "3|100000" sets a count of 3 and a coin need of
                            // 100000.
                            if (inviteNeeds.Count > 1)
                            {
                                m_InviteCountNeed = inviteNeeds[0];
                                m_InviteCoinNeed = inviteNeeds[1];
                                TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditRemoteConfFetched_InviteNeed);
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
