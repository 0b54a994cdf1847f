/*
 * Maintains a list of point thresholds for coin damping. The list starts from
 * CreditDefine.CREDIT_COIN_DAMPINGS and is replaced by a "|"-separated list fetched from remote
 * config under the fixed key "coin_damp". Each time the list is set, RewardStepControl
 * recalculates its reward steps from it. GetCoinDampingLvl maps the player's current points onto
 * that list. It stores the resulting level and, by default, sends the CoinDamp event.
 */
using UnityEngine;
using Proyecto26;
using LitJson;
using SydaTia.Game;

namespace Ixberex
{
    /// <summary>
    /// 金币衰减配置的K
    /// </summary>
    public class CreditRCCoinDampHandler : CreditRCHandler
    {
        private int m_CoinDampingLvl = 0;

        /// <summary>
        /// The scan in GetCoinDampingLvl stops at the first entry above the points, so the order of
        /// the entries decides the level.
        /// </summary>
        private int[] m_CachedCoinDamings = new int[1];

        public int coinDampingLvl
        {
            get { return m_CoinDampingLvl; }
        }

        public override void Init(string channelId)
        {
            base.Init(channelId);
            // The local defaults are applied, and reward steps are computed from them, before the
            // asynchronous fetch starts. This means steps exist even if the fetch never succeeds.
            m_CachedCoinDamings = CreditDefine.CREDIT_COIN_DAMPINGS;
            CalcRewardStep();
            // No argument is passed, so the request uses "all" and Init's channelId is not used.
            FetchCoinDampings();
        }
        public void CalcRewardStep()
        {
            RewardStepControl.S.CalcRewardStep(m_CachedCoinDamings);
        }
        void FetchCoinDampings(string channelId = "all")
        {
            RestClient.Request(TSingleton<CreditRemoteConfMgr>.S.GetRequestHelper_Get("coin_damp", channelId)).Then(response =>
            {
                if (response.StatusCode == 200 && string.IsNullOrEmpty(response.Error))
                {
                    var data = JsonMapper.ToObject<RemoteConfResponse>(response.Text);
                    if (data != null && data.success)
                    {
                        // The fetched array replaces the defaults, and the reward steps are
                        // recalculated from it straight away.
                        m_CachedCoinDamings = Helper.String2IntArray(data.data.v, "|");
                        CalcRewardStep();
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
        /// Nothing in this class calls this when the fetch completes. Callers must invoke it to
        /// refresh coinDampingLvl, and they can pass false to suppress the event.
        /// </summary>
        public void GetCoinDampingLvl(bool sendEvt = true)
        {
            // With no thresholds, the previous level is kept and no event is sent.
            if (m_CachedCoinDamings == null || m_CachedCoinDamings.Length == 0)
                return;

            bool amend = false;

            for (int i = 0; i < m_CachedCoinDamings.Length; i++)
            {
                if (DataClassHandler<CreditLocalData>.data.GetPts() < m_CachedCoinDamings[i])
                {
                    m_CoinDampingLvl = i; amend = true;
                    break;
                }
            }
            if (!amend) { m_CoinDampingLvl = m_CachedCoinDamings.Length; }

            if (sendEvt) { TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditRemoteConfFetched_CoinDamp); }
        }
    }
}
