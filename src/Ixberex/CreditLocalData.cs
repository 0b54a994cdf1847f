/*
 * Holds the saved credit state: points, cash, daily bonus counters, user identity, and sub-records
 * for achievements, tasks, wheel, withdrawals, sign-in, draws and the server store. Points live in
 * a BigInteger that is mirrored into the string strPt, and after loading the BigInteger is rebuilt
 * from that string. After a load, missing sub-records are created and given dirty recorders, and
 * several are initialised. Points change through SetPtCount or are overwritten by server data;
 * both paths send the point-update event and mark the data dirty.
 */
using System;
using UnityEngine;
using System.Security.Cryptography;
using SydaTia.Game;

namespace Ixberex
{
    public class CreditLocalData : IDataClass
    {
        private BigInteger m_PtCount;
        public string strPt = "0";
        public double cash;
        public bool isShared;
        public int bonusCount;
        public int dropBonusCount;
        public int popBonusCount;
        public string lastPlayDateStr;        

        public CreditAchieveData achievementData;
        public CreditDailyTaskData taskData;
        public CreditWheelData wheelData;
        public CreditWithdrawData withdrawData;
        public CreditSignData signData;
        public CreditDrawData drawData;
        public string wechatId = "";
        public CreditServerStoreData creditServerStoreData;

        public string userId;
        public string nickname;
        public string deviceId;
        public string m_Avatar;
        public string inviteCode;

        public BigInteger PtCount()
        {
            return m_PtCount;
        }

        public CreditLocalData()
        {
            SetDirtyRecorder(CreditLocalInfoMgr.dataDirtyRecorder);
        }

        public override void InitWithEmptyData()
        {
            Log.w("InitWithEmptyData");
            strPt = "0";

            achievementData = new CreditAchieveData();
            taskData = new CreditDailyTaskData();
            wheelData = new CreditWheelData();
            withdrawData = new CreditWithdrawData();
            signData = new CreditSignData();
            drawData = new CreditDrawData();
            creditServerStoreData = new CreditServerStoreData();
            // The sub-records must exist before this call, since ResetDailyParams writes to
            // drawData, taskData and wheelData.
            ResetDailyParams();
        }


        public override void OnDataLoadFinish()
        {
            // Points are rebuilt from the string form kept in strPt.
            m_PtCount = new BigInteger(strPt);

			if(achievementData == null)
			{
				achievementData = new CreditAchieveData ();
			}
			if(taskData == null)
			{
				taskData = new CreditDailyTaskData ();
			}
			if(wheelData == null)
			{
				wheelData = new CreditWheelData ();
			}
			if(withdrawData == null)
			{
				withdrawData = new CreditWithdrawData ();
			}
			if(signData == null)
			{
				signData = new CreditSignData ();
			}
            if (drawData == null)
            {
                drawData = new CreditDrawData();
            }
            if(creditServerStoreData == null)
            {
                creditServerStoreData = new CreditServerStoreData();
            }
            
            // Each recorder is attached before InitAll, so any change made during initialisation
            // is tracked.
            achievementData.SetDirtyRecorder(CreditLocalInfoMgr.dataDirtyRecorder);
            achievementData.InitAll();

            taskData.SetDirtyRecorder(CreditLocalInfoMgr.dataDirtyRecorder);
            taskData.InitAll ();

            wheelData.SetDirtyRecorder(CreditLocalInfoMgr.dataDirtyRecorder);
            withdrawData.SetDirtyRecorder(CreditLocalInfoMgr.dataDirtyRecorder);
            withdrawData.InitAll();

            signData.SetDirtyRecorder(CreditLocalInfoMgr.dataDirtyRecorder);
			signData.OnLoadFinish ();
            drawData.SetDirtyRecorder(PlayerInfoMgr.dataDirtyRecorder);
            creditServerStoreData.SetDirtyRecorder(PlayerInfoMgr.dataDirtyRecorder);
		}

		public void ResetData()
		{
			InitWithEmptyData ();
		}


        public void SetPtCount(BigInteger count)
        {
            // The coin analytics event fires only when the count increases.
            if(m_PtCount < count)
            {
				TMonoSingleton<DataAnalysisMgr>.S.SatoriEvt_GetCoin ();
            }

            m_PtCount = count;
			// Negative results are clamped, so a count of -20 is stored as 0 and strPt becomes
			// "0".
			if(m_PtCount < 0)
			{
				m_PtCount = 0;
			}
			strPt = m_PtCount.ToString();
			TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditPtUpdate);
			SetDataDirty();
        }

        public BigInteger GetPts()
        {
            if(m_PtCount == null)
            {
                m_PtCount = new BigInteger(strPt);
            }

            return m_PtCount;
		}

		public void ResetDailyParams()
		{
			isShared = false;
			popBonusCount = dropBonusCount = bonusCount = 0;

			// The daily draw count is refilled from the DAILY_DRAW_LIMIT constant.
			drawData.dailyCount = TDCreditConstTable.GetKeyInt("DAILY_DRAW_LIMIT");
			taskData.ResetTask ();
			wheelData.ResetWheel ();

			SetDataDirty();
		}

		public void DoShareBonus()
		{
			// Only the first share changes state. Later calls do nothing until ResetDailyParams
			// clears the flag.
			if(false == isShared)
			{
				isShared = true;
				SetDataDirty();
			}
		}

		public void DoAdBonus()
		{
			bonusCount++;
			SetDataDirty();
		}

		public void DoDropBonus()
		{
			dropBonusCount++;
			SetDataDirty();
		}

		public void DoPopBonus()
		{
			popBonusCount++;
			SetDataDirty();
		}

		public void UpdateNetData(CreditHttpPortData.UserData netData)
		{
            // UploadUserId runs before userId and wechatId are overwritten, because it compares
            // the stored values with the incoming ones.
            UploadUserId(netData);
            userId = netData.id;
            
            // An empty wechat id or avatar from the server keeps the stored value.
            if(false == string.IsNullOrEmpty(netData.wechat_openid))
            {
				wechatId = netData.wechat_openid;
            }

            nickname = netData.name;
            withdrawData.hasWithdraw = netData.has_withdrawn;
            inviteCode = netData.invitation_code;
			// Server points replace the local ones directly, without the clamp or the coin event
			// of SetPtCount.
			m_PtCount = netData.coin;
			strPt = m_PtCount.ToString();
			cash = netData.cash;

			if(false == string.IsNullOrEmpty(netData.avatar))
			{
				m_Avatar = netData.avatar;
			}

			// A new user triggers the initial_coin mission submission and the first-coin analytics
			// event.
			if(netData.is_new == true)
			{
				TSingleton<CreditServerMgr>.S.MissionSubmit ("initial_coin", 0, 0, 1);
                TMonoSingleton<DataAnalysisMgr>.S.SatoriEvt_FirstGetCoin();
            }
            TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditPtUpdate);
            SetDataDirty();
        }

		private void UploadUserId(CreditHttpPortData.UserData netData)
        {
			try
			{
                // If a user already known locally has no wechat id and now receives one, this is
                // only logged as a binding; every other case reports a login.
                if(!string.IsNullOrEmpty(userId) && string.IsNullOrEmpty(wechatId) && !string.IsNullOrEmpty(netData.wechat_openid))
                {
					Log.i("binding wechat in game");
                }
				else
                {
					TMonoSingleton<DataAnalysisMgr>.S.SatoriEvt_UserLogin(netData.id, "server", "1", "");
				}
			}
			catch(Exception e)
			{
				// The exception is logged by its message and not rethrown, so UpdateNetData goes
				// on applying the server data.
				UnityEngine.Debug.LogError(e.Message);
			}
		}
    }
}
