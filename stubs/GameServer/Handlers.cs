// Stand-in for the game server's API: one handler a path, working on the in-memory state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public static class Handlers
    {
        const string WX_CODE_PREFIX = "wxcode-";

        public static readonly Dictionary<string, Func<ServerState, Dictionary<string, string>, Reply>> Routes = new Dictionary<string, Func<ServerState, Dictionary<string, string>, Reply>>
        {
            { "/app_login/api/v1/register", Register },
            { "/app_login/api/v1/register_by_sns", RegisterBySns },
            { "/app_login/api/v1/user_info", UserInfo },
            { "/app_login/api/v1/bind", Bind },
            { "/app_login/api/v1/store_data", StoreData },
            { "/app_login/api/v1/retrieve_data", RetrieveData },
            { "/invitation/api/v1/bind_invitation_code", BindInvitationCode },
            { "/invitation/api/v1/get_invitation_records", GetInvitationRecords },
            { "/mission/api/v1/get_info", MissionInfo },
            { "/mission/api/v1/submit", Submit },
            { "/mission/api/v1/multiply", Multiply },
            { "/mission/api/v1/query", Query },
            { "/mission/api/v1/count", Count },
            { "/withdraw/api/v1/get_info", WithdrawInfo },
            { "/withdraw/api/v1/request_withdraw", RequestWithdraw },
            { "/activity/api/v1/get_prize_status", PrizeStatus },
            { "/activity/api/v1/get_prizes_status", PrizesStatus },
            { "/activity/api/v1/report_collect_prize", ReportCollectPrize },
            { "/activity/api/v1/report_claim_prize", ReportClaimPrize },
        };

        static string Get(Dictionary<string, string> q, string key)
        {
            return q.TryGetValue(key, out var v) ? v : "";
        }

        static int GetInt(Dictionary<string, string> q, string key, int def)
        {
            return q.TryGetValue(key, out var v) && v != "" ? int.Parse(v) : def;
        }

        static object UserData(ServerState s, User u, bool isNew)
        {
            return new
            {
                u.id, u.name, avatar = "", device_id = u.deviceId, wechat_openid = u.wechatOpenid, wechat_appid = u.wechatAppid,
                invitation_code = u.invitationCode, u.coin, cash = s.Cash(u.coin), has_withdrawn = u.hasWithdrawn, is_new = isNew,
            };
        }

        static object Record(MissionRecord r)
        {
            return new
            {
                r.id, user_id = r.userId, mission_id = r.missionId, bonus_type = "coin", r.bonus, r.multiply, cost_type = "coin", r.cost,
                executed_at = r.executedAt.ToString("yyyy-MM-dd HH:mm:ss"), multiply_at = r.multiplyAt?.ToString("yyyy-MM-dd HH:mm:ss") ?? "",
            };
        }

        static object SubData(ServerState s, User u, MissionRecord r, int delta, int rest)
        {
            return new { current_coin = u.coin, current_cash = s.Cash(u.coin), coin_delta = delta, cash_delta = s.Cash(delta), rest_count = rest, record = Record(r) };
        }

        /// <summary>A sign-in code is exchanged only when it comes from the messaging app for the app this server is set up for.</summary>
        static bool IsWxCode(ServerState s, Dictionary<string, string> q, string code)
        {
            return Get(q, "app_id") == s.Settings.wx_appid && code.StartsWith(WX_CODE_PREFIX, StringComparison.Ordinal) && code.Length > WX_CODE_PREFIX.Length;
        }

        static string OpenId(string code)
        {
            return "openid-" + code.Substring(WX_CODE_PREFIX.Length);
        }

        static Reply Register(ServerState s, Dictionary<string, string> q)
        {
            string device = Get(q, "device_id");
            var user = s.Users.Find(u => u.deviceId == device);
            bool isNew = user == null;
            if (isNew)
            {
                user = s.CreateUser(device, "游客");
            }
            return Reply.Ok(UserData(s, user, isNew));
        }

        static Reply RegisterBySns(ServerState s, Dictionary<string, string> q)
        {
            string code = Get(q, "bind_code");
            if (!IsWxCode(s, q, code))
            {
                return Reply.Error(ResultCode.ERR_PARAM);
            }
            string device = Get(q, "device_id");
            bool isNew = !s.Users.Exists(u => u.deviceId == device);
            string openid = OpenId(code);
            var user = s.Users.Find(u => u.wechatOpenid == openid);
            if (user == null)
            {
                user = s.CreateUser(device, "微信用户");
                user.wechatOpenid = openid;
                user.wechatAppid = Get(q, "app_id");
            }
            return Reply.Ok(UserData(s, user, isNew));
        }

        static Reply UserInfo(ServerState s, Dictionary<string, string> q)
        {
            var user = s.FindUser(Get(q, "user_id"));
            return user == null ? Reply.Error(ResultCode.ERR_PARAM) : Reply.Ok(UserData(s, user, false));
        }

        static Reply Bind(ServerState s, Dictionary<string, string> q)
        {
            var user = s.FindUser(Get(q, "user_id"));
            string code = Get(q, "bind_code");
            if (user == null || !IsWxCode(s, q, code))
            {
                return Reply.Error(ResultCode.ERR_PARAM);
            }
            user.wechatOpenid = OpenId(code);
            user.wechatAppid = Get(q, "app_id");
            user.name = "微信用户" + user.id;
            return Reply.Ok(UserData(s, user, false));
        }

        static Reply StoreData(ServerState s, Dictionary<string, string> q)
        {
            var user = s.FindUser(Get(q, "user_id"));
            string key = Get(q, "key");
            if (user == null || key == "")
            {
                return Reply.Error(ResultCode.ERR_PARAM);
            }
            bool overwritten = user.data.ContainsKey(key);
            user.data[key] = Get(q, "value");
            var reply = Reply.Ok(new { overwritten });
            reply.overwritten = overwritten;
            return reply;
        }

        static Reply RetrieveData(ServerState s, Dictionary<string, string> q)
        {
            var user = s.FindUser(Get(q, "user_id"));
            string key = Get(q, "key");
            if (user == null || key == "")
            {
                return Reply.Error(ResultCode.ERR_PARAM);
            }
            return Reply.Ok(new { key, value = user.data.GetValueOrDefault(key, "") });
        }

        static Reply BindInvitationCode(ServerState s, Dictionary<string, string> q)
        {
            var user = s.FindUser(Get(q, "user_id"));
            if (user == null)
            {
                return Reply.Error(ResultCode.ERR_PARAM);
            }
            string code = Get(q, "code");
            var inviter = s.Users.Find(u => u.invitationCode == code);
            if (inviter == null)
            {
                return Reply.Error(ResultCode.ERR_PARAM, "邀请码不存在");
            }
            if (inviter == user)
            {
                return Reply.Error(ResultCode.ERR_PARAM, "不能填写自己的邀请码");
            }
            if (user.inviterId != null)
            {
                return Reply.Error(ResultCode.ERR, "已经填写过邀请码");
            }
            int award = s.Settings.invitation_award;
            user.inviterId = inviter.id;
            user.AddCoin(award);
            inviter.AddCoin(award);
            return Reply.Ok(new { current_coin = user.coin, award });
        }

        static Reply GetInvitationRecords(ServerState s, Dictionary<string, string> q)
        {
            var user = s.FindUser(Get(q, "user_id"));
            if (user == null)
            {
                return Reply.Error(ResultCode.ERR_PARAM);
            }
            var invitees = s.Users.FindAll(u => u.inviterId == user.id);
            int need = s.InviteCoinNeed();
            return Reply.Ok(new { total = invitees.Count, valid = invitees.Count(u => u.earned >= need) });
        }

        static Reply MissionInfo(ServerState s, Dictionary<string, string> q)
        {
            return s.FindUser(Get(q, "user_id")) == null ? Reply.Error(ResultCode.ERR_PARAM) : Reply.Ok(s.MissionList());
        }

        static Reply Submit(ServerState s, Dictionary<string, string> q)
        {
            var user = s.FindUser(Get(q, "user_id"));
            string missionId = Get(q, "mission_id");
            if (user == null || missionId == "")
            {
                return Reply.Error(ResultCode.ERR_PARAM);
            }
            int multiple = GetInt(q, "multiple", 1);
            int cost = GetInt(q, "cost", 0);
            int bonus = GetInt(q, "bonus", 0);
            DateTime now = s.Clock();
            string baseId = missionId;
            int rest = -1;
            if (s.TryGetMission(missionId, out var conf, out string listBaseId, out int listBonus))
            {
                baseId = listBaseId;
                if (bonus <= 0)
                {
                    bonus = listBonus;
                }
                if (baseId.StartsWith("sign_", StringComparison.Ordinal) && user.records.Exists(r => r.baseId != baseId && r.baseId.StartsWith("sign_", StringComparison.Ordinal) && r.executedAt.Date == now.Date))
                {
                    return Reply.Error(ResultCode.MISSION_DAILY_COUNT);
                }
                bool daily = conf.limit_type == "daily";
                int limit = conf.limit_type == "once" ? 1 : conf.count;
                if (limit > 0)
                {
                    int done = user.records.Count(r => r.baseId == baseId && (!daily || r.executedAt.Date == now.Date));
                    if (done >= limit)
                    {
                        return Reply.Error(daily ? ResultCode.MISSION_DAILY_COUNT : ResultCode.MISSION_GLOBAL_COUNT);
                    }
                    rest = limit - done - 1;
                }
            }
            if (cost > user.coin)
            {
                return Reply.Error(ResultCode.ERR, "coin not enough");
            }
            bonus *= multiple;
            var record = new MissionRecord { id = s.NewRecordId(), userId = user.id, missionId = missionId, baseId = baseId, bonus = bonus, cost = cost, multiply = multiple, executedAt = now };
            user.records.Add(record);
            user.AddCoin(bonus - cost);
            return Reply.Ok(SubData(s, user, record, bonus - cost, rest));
        }

        static Reply Multiply(ServerState s, Dictionary<string, string> q)
        {
            var user = s.FindUser(Get(q, "user_id"));
            string recordId = Get(q, "record_id");
            var record = user?.records.Find(r => r.id == recordId && r.missionId == Get(q, "mission_id"));
            if (record == null)
            {
                return Reply.Error(ResultCode.ERR_PARAM);
            }
            if (record.multiplyAt != null)
            {
                return Reply.Error(ResultCode.MULTIPLY_TWICE);
            }
            int multiple = GetInt(q, "multiple", 2);
            int extra = record.bonus * (multiple - 1);
            record.bonus += extra;
            record.multiply *= multiple;
            record.multiplyAt = s.Clock();
            user.AddCoin(extra);
            return Reply.Ok(SubData(s, user, record, extra, -1));
        }

        static List<MissionRecord> FindRecords(ServerState s, User user, Dictionary<string, string> q)
        {
            string missionId = Get(q, "mission_id");
            int days = GetInt(q, "days", 1);
            DateTime from = s.Clock().Date.AddDays(1 - days);
            return user.records.FindAll(r => (missionId == "" || r.missionId == missionId) && (days <= 0 || r.executedAt >= from));
        }

        static Reply Query(ServerState s, Dictionary<string, string> q)
        {
            var user = s.FindUser(Get(q, "user_id"));
            if (user == null)
            {
                return Reply.Error(ResultCode.ERR_PARAM);
            }
            var found = FindRecords(s, user, q);
            int size = GetInt(q, "page_size", 30);
            int index = GetInt(q, "page_index", 1);
            return Reply.Ok(new { total = found.Count, records = found.Skip((index - 1) * size).Take(size).Select(Record).ToList() });
        }

        static Reply Count(ServerState s, Dictionary<string, string> q)
        {
            var user = s.FindUser(Get(q, "user_id"));
            return user == null ? Reply.Error(ResultCode.ERR_PARAM) : Reply.Ok(new { count = FindRecords(s, user, q).Count });
        }

        static Reply WithdrawInfo(ServerState s, Dictionary<string, string> q)
        {
            return s.FindUser(Get(q, "user_id")) == null ? Reply.Error(ResultCode.ERR_PARAM) : Reply.Ok(new { s.Settings.today_exchange_rate, missions = s.Settings.withdraw });
        }

        static Reply RequestWithdraw(ServerState s, Dictionary<string, string> q)
        {
            var user = s.FindUser(Get(q, "user_id"));
            string missionId = Get(q, "mission_id");
            var option = s.Settings.withdraw.Find(o => o.id == missionId);
            if (user == null || option == null)
            {
                return Reply.Error(ResultCode.ERR_PARAM);
            }
            if (option.limit > 0 && user.withdrawals.Count(w => w.missionId == missionId) >= option.limit)
            {
                return Reply.Error(ResultCode.MISSION_GLOBAL_COUNT);
            }
            int coins = (int)(s.Settings.today_exchange_rate * option.amount);
            if (coins > user.coin)
            {
                return Reply.Error(ResultCode.ERR, "coin not enough");
            }
            user.AddCoin(-coins);
            user.hasWithdrawn = true;
            user.withdrawals.Add(new WithdrawRecord
            {
                missionId = missionId, amount = option.amount, coins = coins, realName = Get(q, "real_name"), idCard = Get(q, "id_card"),
                payRemark = Get(q, "pay_remark"), comment = Get(q, "comment"), at = s.Clock(),
            });
            return Reply.Ok(new { current_coin = user.coin });
        }

        static Reply PrizeStatus(ServerState s, Dictionary<string, string> q)
        {
            return s.Prizes.TryGetValue(Get(q, "prize_id"), out var prize) ? Reply.Ok(prize) : Reply.Error(ResultCode.ERR_PARAM);
        }

        static Reply PrizesStatus(ServerState s, Dictionary<string, string> q)
        {
            var prizes = new List<Prize>();
            foreach (string id in Get(q, "prize_ids").Split(','))
            {
                if (!s.Prizes.TryGetValue(id, out var prize))
                {
                    return Reply.Error(ResultCode.ERR_PARAM);
                }
                prizes.Add(prize);
            }
            return Reply.Ok(prizes);
        }

        static Reply ReportCollectPrize(ServerState s, Dictionary<string, string> q)
        {
            if (s.FindUser(Get(q, "user_id")) == null || !s.Prizes.TryGetValue(Get(q, "prize_id"), out var prize))
            {
                return Reply.Error(ResultCode.ERR_PARAM);
            }
            if (prize.rest_collect_number <= 0)
            {
                return Reply.Error(ResultCode.ERR);
            }
            prize.rest_collect_number--;
            return Reply.Ok(prize);
        }

        static Reply ReportClaimPrize(ServerState s, Dictionary<string, string> q)
        {
            if (s.FindUser(Get(q, "user_id")) == null || !s.Prizes.TryGetValue(Get(q, "prize_id"), out var prize))
            {
                return Reply.Error(ResultCode.ERR_PARAM);
            }
            if (prize.rest_claim_number <= 0)
            {
                return Reply.Error(ResultCode.ERR);
            }
            prize.rest_claim_number--;
            return Reply.Ok(prize);
        }
    }
}
