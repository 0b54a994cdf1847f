// Stand-in for one activity prize and its stock on the game server.
namespace GameServer
{
    public sealed class Prize
    {
        public string id;
        public string name;
        public int rest_claim_number;
        public int rest_collect_number;
        public int max_claim_number;
        public int max_collect_number;
    }
}
