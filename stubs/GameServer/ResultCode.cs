// Stand-in for the game server's result codes (the numbers the client's CreditResponseDataCode uses).
using System.Collections.Generic;

namespace GameServer
{
    public static class ResultCode
    {
        public const int OK = 0;
        public const int ERR = 1;
        public const int ERR_PARAM = 2;
        public const int ERR_SIGN = 3;
        public const int MISSION_SIGNED = 101;
        public const int MISSION_GLOBAL_COUNT = 102;
        public const int MISSION_DAILY_COUNT = 103;
        public const int MULTIPLY_TWICE = 201;

        static readonly Dictionary<int, string> s_Messages = new Dictionary<int, string>
        {
            { OK, "操作成功" },
            { ERR, "操作失败" },
            { ERR_PARAM, "参数错误" },
            { ERR_SIGN, "签名错误" },
            { MISSION_SIGNED, "今天已经签过到啦,请勿重复签到" },
            { MISSION_GLOBAL_COUNT, "超出全局次数限制" },
            { MISSION_DAILY_COUNT, "超出每日次数限制" },
            { MULTIPLY_TWICE, "已经翻倍过了" },
        };

        public static string Message(int code)
        {
            return s_Messages[code];
        }
    }
}
