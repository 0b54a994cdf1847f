// Stand-in for one withdraw option of the game server.
namespace GameServer
{
    public sealed class WithdrawOption
    {
        public string id;
        public double amount;
        public string text;
        public string description;
        public int limit;
    }
}
