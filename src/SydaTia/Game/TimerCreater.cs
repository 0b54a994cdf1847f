/*
 * Holds two helpers. RewardStepControl ranks the player's points against a threshold array and
 * uses that rank to shrink reward counts and to add a suffix to mission ids. TimeCreater is a
 * countdown that calls its virtual Create after a base time varied by up to 5 percent, then starts
 * over. Subclasses supply Create and call Tick with elapsed time.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class RewardStepControl : TSingleton<RewardStepControl>
    {
        /// <summary>
        /// Rank set by CalcRewardStep; 0 leaves mission ids without a suffix and counts unscaled.
        /// </summary>
        private int m_Level;
        public int Level
        {
            get { return m_Level; }
            set
            {
                m_Level = value;
            }
        }

        public void CalcRewardStep(int[] array)
        {
            if(array == null || array.Length == 0)
            {
                return;
            }

            bool isfind = false;

            // Level is the index of the first threshold above the player's points; thresholds
            // [100, 500] give 0 for 50 points, 1 for 300 and 2 for 600.
            for (int i = 0; i < array.Length; i++)
            {
                if (DataClassHandler<CreditLocalData>.data.GetPts() < array[i])
                {
                    m_Level = i;
                    isfind = true;
                    break;
                }
            }

            if (!isfind)
            {
                m_Level = array.Length;
            }

            // Listeners are told after every recalculation; a null or empty array returns earlier
            // and sends no event.
            TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditRemoteConfFetched_CoinDamp);
        }

        /// <summary>
        /// 根据日期获取任务Id
        /// </summary>
        /// <returns></returns>
        public string GetMissionSign(int day)
        {
            // Example: day 3 at level 2 gives sign_3_2; at level 0 it stays sign_3.
            string mission = string.Format("{0}{1}", "sign_", day);
            if (m_Level > 0)
            {
                mission = mission + "_" + m_Level;
            }
            return mission;
        }

        public string GetMissionPartTime(string mission)
        {
            if (m_Level > 0)
            {
                mission = mission + "_" + m_Level;
            }
            return mission;
        }

        public int GetDailyDrop(int count)
        {
            // Counts of 700000 or more collapse to 1. Otherwise level 1 keeps half, level 2 a
            // fifth and higher levels a hundredth, so 1000 at level 3 gives 10. A zero result,
            // such as 50 at level 3, is raised to 1.
            if (count >= 700000)
            {
                count = 1;
            }
            else if (m_Level == 1)
            {
                count = (int)(count * 0.5f);
            }
            else if (m_Level == 2)
            {
                count = (int)(count * 0.2f);
            }
            else if (m_Level > 2)
            {
                count = (int)(count * 0.01f);
            }

            if (count <= 0)
            {
                count = 1;
            }
            return count;
        }

        public int GetEgg(int count)
        {
            // Same scaling and floor as GetDailyDrop.
            if (count >= 700000)
            {
                count = 1;
            }
            else if (m_Level == 1)
            {
                count = (int)(count * 0.5f);
            }
            else if (m_Level == 2)
            {
                count = (int)(count * 0.2f);
            }
            else if (m_Level > 2)
            {
                count = (int)(count * 0.01f);
            }
            if (count <= 0)
            {
                count = 1;
            }
            return count;
        }

        /// <summary>
        /// 获取每日奖励类型的任务id
        /// </summary>
        /// <param name="mid"></param>
        /// <returns></returns>
        public string GetMissionDailyTask(string mid)
        {
            string dailyMid = "";

            // Only these six ids receive the level suffix; any other id is returned unchanged.
            if (mid == "daily_login"
                || mid == "daily_ad6"
                || mid == "daily_buy5"
                || mid == "daily_egg3"
                || mid == "daily_merge6"
                || mid == "daily_newcar")
            {
                dailyMid = mid;
            }

            if (!string.IsNullOrEmpty(dailyMid) && m_Level > 0)
            {
                mid = mid + "_" + m_Level;
            }

            return mid;
        }

        public int GetActivityStep() {
            int step = 1;
            // Points up to 200000 give step 1, up to 400000 give step 2, and anything higher gives
            // 3.
            if (DataClassHandler<CreditLocalData>.data.GetPts() <= 200000) {
                step = 1;
            } else if (DataClassHandler<CreditLocalData>.data.GetPts() <= 400000) {
                step = 2;
            } else {
                step = 3;
            }

            return step;
        }
    }
    public class TimeCreater
    {
        /// <summary>
        /// Base interval from Init or ResetCreateTime.
        /// </summary>
        private float m_BaseTime;
        /// <summary>
        /// Remaining time; Tick counts down only while this is above zero.
        /// </summary>
        private float m_CalcTimer;

        public TimeCreater(float time)
        {
            Init(time);
        }

        /// <summary>
        /// Tick does nothing until Init has run; the constructor calls it.
        /// </summary>
        private bool isInit = false;

        public void Init(float time)
        {
            m_BaseTime = time;
            Reset();
            isInit = true;
        }

        public void Tick(float dt)
        {
            if (!isInit)
            {
                return;
            }
            if(m_CalcTimer > 0)
            {
                m_CalcTimer -= dt;
                // On expiry the countdown restarts before Create runs, so an Alloe call inside
                // Create is not overwritten.
                if (m_CalcTimer <= 0)
                {
                    Reset();
                    Create();
                }
            }
        }

        public void Reset()
        {
            // Adds a spread of up to 5 percent either side of the base; for example, base 10 adds
            // RandomHelper.Range(-0.5, 0.5) to 10.
            m_CalcTimer = m_BaseTime + RandomHelper.Range(-m_BaseTime * 0.05f, m_BaseTime * 0.05f);
        }

        public void ResetCreateTime(float time)
        {
            // Only the base changes; the running countdown keeps its value until the next Reset.
            m_BaseTime = time;
        }

        public void Alloe()
        {
            // Cuts the current countdown to 0.1, so Create runs once Tick has consumed that
            // amount.
            m_CalcTimer = 0.1f;
        }

        public virtual void Create()
        {

        }
    }
}
