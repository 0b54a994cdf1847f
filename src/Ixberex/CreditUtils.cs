using SydaTia.Game;

namespace Ixberex
{
    public static class CreditUtils
    {
        /// <summary>
        /// Takes off the "_level" suffix that RewardStepControl adds at the current reward level:
        /// at level 2 "daily_login_2" gives "daily_login"; at level 0 ids are unchanged.
        /// </summary>
        public static string GetOriginMissionId(string missionId)
        {
            int level = TSingleton<RewardStepControl>.S.Level;
            string suffix = "_" + level;
            if (level > 0 && missionId.EndsWith(suffix))
            {
                return missionId.Substring(0, missionId.Length - suffix.Length);
            }
            return missionId;
        }

        /// <summary>
        /// Scales a reward by the reward level, as the daily drops are.
        /// </summary>
        public static int GetStagedRewardAmount(int amount)
        {
            return TSingleton<RewardStepControl>.S.GetDailyDrop(amount);
        }
    }
}
