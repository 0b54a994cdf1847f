/*
 * Submits a wheel reward amount to CreditServerMgr as a "daily_roulette" mission and ignores any
 * extra parameters.
 */
using SydaTia.Game;

namespace Ixberex
{
    public class CreditWheelHandler
    {
        public void Handle(int amount, params object[] param)
        {
            // 提交转盘奖励
            TSingleton<CreditServerMgr>.S.MissionSubmit("daily_roulette", amount,0,1);
        }
    }
}
