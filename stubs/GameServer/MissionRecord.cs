// Stand-in for one mission submission recorded by the game server.
using System;

namespace GameServer
{
    public sealed class MissionRecord
    {
        public string id;
        public string userId;
        public string missionId;
        public string baseId;
        public int bonus;
        public int cost;
        public int multiply = 1;
        public DateTime executedAt;
        public DateTime? multiplyAt;
    }
}
