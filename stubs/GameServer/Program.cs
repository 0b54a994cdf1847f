// Stand-in for the game server process: `GameServer [port]` (default 18080), loopback only.
using System;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 18080;
            using (var host = GameServerHost.Start(port))
            {
                Console.WriteLine("GameServer: listening on " + host.BaseUrl);
                host.WaitForShutdown();
            }
        }
    }
}
