// Stand-in for one user account kept by the game server.
using System.Collections.Generic;

namespace GameServer
{
    public sealed class User
    {
        public string id;
        public string name;
        public string deviceId;
        public string invitationCode;
        public string wechatOpenid = "";
        public string wechatAppid = "";
        public string inviterId;
        public int coin;
        public int earned;
        public bool hasWithdrawn;
        public List<MissionRecord> records = new List<MissionRecord>();
        public List<WithdrawRecord> withdrawals = new List<WithdrawRecord>();
        public Dictionary<string, string> data = new Dictionary<string, string>();

        public void AddCoin(int delta)
        {
            coin += delta;
            if (delta > 0)
            {
                earned += delta;
            }
        }
    }
}
