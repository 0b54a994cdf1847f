// Stand-in for one withdraw request logged by the game server.
using System;

namespace GameServer
{
    public sealed class WithdrawRecord
    {
        public string missionId;
        public double amount;
        public int coins;
        public string realName;
        public string idCard;
        public string payRemark;
        public string comment;
        public DateTime at;
    }
}
