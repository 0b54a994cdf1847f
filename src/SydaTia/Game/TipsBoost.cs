/*
 * Boost tip that offers two ways to speed up. Paying 300 credits through the server adds 60 to the
 * boost end time, and watching a rewarded ad adds 200. Both are refused once today's boosts are
 * used up, and the pay button is disabled while the local balance is below the cost, which is
 * re-checked on each gas-add event. Either path closes the tip afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;
namespace SydaTia.Game
{
    public class TipsBoost : TipsBase
    {
        /// <summary>
        /// Price in credits of the paid option, used both for the local balance checks and for the
        /// server submission.
        /// </summary>
        private int m_CostCoin = 300;
        [SerializeField]
        private Transform m_TrsScale;
        [SerializeField]
        private Button m_BtnClose;
        [SerializeField]
        private Button m_BtnSpeed01;
        [SerializeField]
        private Button m_BtnSpeed02;

        protected override void Awake()
        {
            base.Awake();
            m_BtnClose.onClick.AddListener(() =>
            {
                CloseSelf();
            });
            m_BtnClose.onClick.AddListener(() =>
            {
                CloseSelf();
            });
            m_BtnSpeed01.onClick.AddListener(() =>
            {
                if (!DataClassHandler<GameInfoData>.data.IsShowBoost())
                {
                    TSingleton<FloatMessage>.S.ShowMsg("今日加速次数已用完");
                    return;
                }
                if (DataClassHandler<CreditLocalData>.data.PtCount() < m_CostCoin)
                {
                    TSingleton<FloatMessage>.S.ShowMsg("元宝不足");
                    return;
                }
                // A waiting indicator covers the server round-trip. It is closed and the tip
                // shrinks whether or not the submission succeeded, but time is only added on
                // success.
                TSingleton<TipsMgr>.S.WaitingOpen();
                TSingleton<CreditServerMgr>.S.MissionSubmitCost(m_CostCoin, (success) =>
                {
                    if (success)
                    {
                        TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("speed_up", "speed_coins");
                        AddBoostTime(60);
                    }
                    TSingleton<TipsMgr>.S.WaitingClose();
                    CloseSelf();
                });

            });
            m_BtnSpeed02.onClick.AddListener(() =>
            {
                if (!DataClassHandler<GameInfoData>.data.IsShowBoost())
                {
                    TSingleton<FloatMessage>.S.ShowMsg("今日加速次数已用完");
                    return;
                }
                // The callback's argument is not inspected; whenever the ad callback runs, 200 is
                // added and the tip closes.
                GameExtensions.PlayAd("tips_boost", (click) =>
                {
                    TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("speed_up", "speed_video");
                    AddBoostTime(200);
                    CloseSelf();
                }, "Reward0");
            });

            TSingleton<EventSystem>.S.Register(EventID.OnGasAdd, OnGasUpdate);
            // Called once here with dummy arguments so the pay button's state is right before any
            // gas event arrives.
            OnGasUpdate(0, "");
        }

        void AddBoostTime(int time)
        {
            // Passes the amount straight to GameInfoData, which extends the stored boost end time.
            DataClassHandler<GameInfoData>.data.AddBoostEndTimeStamp(time);
        }
        public override void Init(TipsMsgPanel TipsMsgPanel, params object[] parm)
        {
            base.Init(TipsMsgPanel, parm);
            SetScaleChange(m_TrsScale, 0, 1);
            TSingleton<EventSystem>.S.Register(EngineEventID.BackKeyDown, OnBackKeyDownEvent);
        }
        void OnGasUpdate(int key, params object[] args)
        {
            BigInteger ptCount = DataClassHandler<CreditLocalData>.data.PtCount();
            m_BtnSpeed01.interactable = (ptCount >= m_CostCoin);
        }
        void OnBackKeyDownEvent(int key, params object[] parms)
        {
            CloseSelf();
        }
        private void CloseSelf()
        {
            TSingleton<EventSystem>.S.UnRegister(EngineEventID.BackKeyDown, OnBackKeyDownEvent);
            SetScaleChange(m_TrsScale, 1, 0, () =>
            {
                RecycleSelf();
            });

        }
    }
}
