// Stand-in for the game server's storage: users, records and prize stock, in memory.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public sealed class ServerState
    {
        const string CODE_CHARS = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";

        readonly Dictionary<string, (MissionConf conf, string baseId, int bonus)> m_Missions = new Dictionary<string, (MissionConf, string, int)>();
        readonly List<object> m_MissionList = new List<object>();
        readonly Random m_Random = new Random();
        int m_NextUserId = 100001;
        int m_NextRecordId = 1;

        public ServerSettings Settings { get; }
        public List<User> Users { get; } = new List<User>();
        public Dictionary<string, Prize> Prizes { get; } = new Dictionary<string, Prize>();
        /// <summary>Local time used for days and records; tests may replace it.</summary>
        public Func<DateTime> Clock { get; set; } = () => DateTime.Now;

        public ServerState(ServerSettings settings)
        {
            Settings = settings;
            foreach (var m in settings.missions)
            {
                AddMission(m, m.id, m.bonus);
                if (m.levels)
                {
                    for (int lvl = 1; lvl <= settings.level_scale.Length; lvl++)
                    {
                        int bonus = m.bonus > 0 ? Math.Max(1, (int)(m.bonus * settings.level_scale[lvl - 1])) : 0;
                        AddMission(m, m.id + "_" + lvl, bonus);
                    }
                }
            }
            foreach (var p in settings.prizes)
            {
                Prizes[p.id] = new Prize { id = p.id, name = p.name, max_claim_number = p.max_claim_number, max_collect_number = p.max_collect_number, rest_claim_number = p.max_claim_number, rest_collect_number = p.max_collect_number };
            }
        }

        void AddMission(MissionConf m, string id, int bonus)
        {
            m_Missions[id] = (m, m.id, bonus);
            m_MissionList.Add(new { id, m.limit_type, bonus });
        }

        public List<object> MissionList()
        {
            return m_MissionList;
        }

        public bool TryGetMission(string id, out MissionConf conf, out string baseId, out int bonus)
        {
            bool found = m_Missions.TryGetValue(id, out var m);
            (conf, baseId, bonus) = m;
            return found;
        }

        public User FindUser(string id)
        {
            return Users.Find(u => u.id == id);
        }

        public User CreateUser(string deviceId, string namePrefix)
        {
            string code;
            do
            {
                code = new string(Enumerable.Range(0, 6).Select(_ => CODE_CHARS[m_Random.Next(CODE_CHARS.Length)]).ToArray());
            }
            while (Users.Exists(u => u.invitationCode == code));
            var user = new User { id = (m_NextUserId++).ToString(), deviceId = deviceId, invitationCode = code };
            user.name = namePrefix + user.id;
            Users.Add(user);
            return user;
        }

        public string NewRecordId()
        {
            return (m_NextRecordId++).ToString();
        }

        public double Cash(int coin)
        {
            return Math.Round((double)coin / Settings.today_exchange_rate, 2);
        }

        /// <summary>Coins an invitee must have earned to count as valid: the second number of invite_need.</summary>
        public int InviteCoinNeed()
        {
            return int.Parse(Settings.remote_config["invite_need"].GetString().Split('|')[1]);
        }
    }
}
