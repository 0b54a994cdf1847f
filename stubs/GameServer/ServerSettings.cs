// Stand-in for the game server's configuration, read from its settings file.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace GameServer
{
    public sealed class ServerSettings
    {
        public string sign_key;
        public string wx_appid;
        public int invitation_award;
        public int today_exchange_rate;
        public double[] level_scale;
        public List<MissionConf> missions;
        public List<WithdrawOption> withdraw;
        public List<Prize> prizes;
        public Dictionary<string, JsonElement> remote_config;

        public static ServerSettings Load(string path)
        {
            return JsonSerializer.Deserialize<ServerSettings>(File.ReadAllText(path), GameServerHost.JsonOptions);
        }
    }
}
