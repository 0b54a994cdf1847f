// Stand-in for one mission of the game server's mission list.
namespace GameServer
{
    public sealed class MissionConf
    {
        public string id;
        public string limit_type;
        public int bonus;
        public int count;
        public bool levels;
    }
}
