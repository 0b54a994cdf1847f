/*
 * Stores per-player game info: a day count, the last play time, the first-init timestamp, a
 * one-time retention flag and a daily allowance of boosts. OnDataLoadFinish runs the daily
 * rollover and the retention check after loading. Each change is flagged through GameInfoDataMgr's
 * shared dirty recorder.
 */
using System;
using Ixberex;

namespace SydaTia.Game
{
    public class GameInfoData : IDataClass
    {
        public EInt playedDays = 0;
        public int m_DayOfWeeks = -1;
        public string lastPlayTimeString = "0";
        public string m_AppInitUniTimeStamp = "0";
        public bool m_IsSendNextDot = false;

        /// <summary>
        /// OnDataLoadFinish resets this flag, so an active boost does not carry over a load.
        /// </summary>
        private bool m_Boost = false;
        public int m_SurplusTimes = 3;

        public GameInfoData()
        {
            SetDirtyRecorder(GameInfoDataMgr.dataDirtyRecorder);
        }

        public override void InitWithEmptyData()
        {
            Log.w("InitWithEmptyData");

            m_AppInitUniTimeStamp = CustomExtensions.GetTimeStampUni();
            m_Boost = false;
            m_SurplusTimes = 3;

            SetDataDirty();
        }

        public override void OnDataLoadFinish()
        {
            // m_DayOfWeeks holds DateTime.Now.DayOfYear. A differing value triggers
            // GameDataMgr.NewDay once and records the new day.
            if (DateTime.Now.DayOfYear != m_DayOfWeeks)
            {
                m_DayOfWeeks = DateTime.Now.DayOfYear;
                TSingleton<GameDataMgr>.S.NewDay();
                SetDataDirty();
            }

            if (!m_IsSendNextDot)
            {
                // The timestamps are parsed as longs, and their difference is compared with
                // 6*60*60*1000 = 21,600,000. Once that threshold is passed, the event is sent and
                // m_IsSendNextDot stops it from being sent again.
                if (long.Parse(CustomExtensions.GetTimeStampUni()) - long.Parse(m_AppInitUniTimeStamp) >= 6 * 60 * 60 * 1000)
                {
                    m_IsSendNextDot = true;
                    TMonoSingleton<DataAnalysisMgr>.S.CustomEventSingleton("Day1 Retention", "7");
                    Log.i("Day1 ~~~~~~ ");
                    SetDataDirty();
                }
            }

            m_Boost = false;
        }

        public void AddBoostEndTimeStamp(int add)
        {
            // A positive amount uses one from m_SurplusTimes and turns the boost on. Zero or less
            // turns it off. Either way, OnBoost is sent with the amount.
            if (add > 0)
            {
                m_SurplusTimes--;
                m_Boost = true;
            }
            else
            {
                m_Boost = false;
            }

            SetDataDirty();
            TSingleton<EventSystem>.S.Send<EventID>(EventID.OnBoost, add);
        }

        public bool IsShowBoost()
        {
            // Returns true while a boost runs, even when m_SurplusTimes is 0.
            return IsBoost() || m_SurplusTimes > 0;
        }

        public bool IsBoost()
        {
           return m_Boost;
        }

        public void ResetData()
        {
            InitWithEmptyData();
        }

        public void NewDay()
        {
            m_SurplusTimes = 3;
            playedDays += 1;
            SetDataDirty();
        }
    }
}
