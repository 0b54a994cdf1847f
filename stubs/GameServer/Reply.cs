// Stand-in for the game server's reply envelope {"code","msg","data"}.
using System.Text.Json.Serialization;

namespace GameServer
{
    public sealed class Reply
    {
        public int code;
        public string msg;
        public object data;
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public bool? overwritten;

        public static Reply Ok(object data)
        {
            return new Reply { code = ResultCode.OK, msg = ResultCode.Message(ResultCode.OK), data = data };
        }

        public static Reply Error(int code, string msg = null)
        {
            return new Reply { code = code, msg = msg ?? ResultCode.Message(code) };
        }
    }
}
