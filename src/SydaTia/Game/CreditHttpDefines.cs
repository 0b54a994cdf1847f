/*
 * Describes server endpoints as plain classes. Each class pairs a path and HTTP method with
 * serializable DataSend and DataReceive types. The file also holds column names for the task
 * reward record table and platform codes. Send classes hold parameter names as field values, each
 * defaulting to a string equal to its own field name. Receive classes carry typed fields matching
 * the response.
 */
using System;
using System.Collections.Generic;
using SydaTia.Game;

namespace SydaTia.Game
{
    /// <summary>
    /// Single-letter codes identifying the phone platform.
    /// </summary>
    public class PhonePlatform
    {
        public const string Android = "a";//Android
        public const string Ios = "i";//IOS
    }


    //【此部分为后端数据库表名 字段为数据表字段定义】
    // 任务奖励记录 task_get_record
    public class Task_Get_Record
    {
        /// <summary>
        /// Each constant's value equals its own name, so the names serve directly as column keys.
        /// </summary>
        public const string id = "id";
        public const string user_id = "user_id";
        public const string mission_id = "mission_id";
        public const string bonus_type = "bonus_type";
        public const string bonus = "bonus";
        public const string multiply = "multiply";
        public const string cost_type = "cost_type";
        public const string cost = "cost";
        public const string executed_at = "executed_at";
        public const string multiply_at = "multiply_at";

    }

    public class Common_Time_Get
    {
        /// <summary>
        /// Same path as CreditHttpApiPath.HEALTH_CHECK; the response carries the server UTC time as
        /// a string.
        /// </summary>
        public const string Port_Name = "/common/api/v1/health_check";
        public const string Port_REQUEST_TYPE = "GET";

        /// <summary>
        /// Empty because this request takes no parameters.
        /// </summary>
        [Serializable]
        public class DataSend
        {
        }

        [Serializable]
        public class DataReceive
        {
            public string utcTime;
        }
    }

    public class Common_Get_Key
    {
        public const string Port_Name = "/modoo/extra/getkey";
        public const string Port_REQUEST_TYPE = "POST";

        [Serializable]
        public class DataSend
        {
            public string getKey;
        }
    }

    public class User_Register_Guest
    {
        /// <summary>
        /// Same path as CreditHttpApiPath.REGISTER_GUEST.
        /// </summary>
        public const string Port_Name = "/app_login/api/v1/register";
        public const string Port_REQUEST_TYPE = "GET";

        [Serializable]
        public class DataSend
        {
            /// <summary>
            /// These values are parameter names, not data.
            /// </summary>
            public string installed_ts = "installed_ts";
            public string initial_coin = "initial_coin";
            public string initial_cash = "initial_cash";
            public string is_risky = "is_risky";
        }

        [Serializable]
        public class DataReceive
        {
            public string id;
            public string name;
            public string avatar;
            public string gender;
            public string device_id;
            public string phone;
            public string wechat_openid;
            public string wechat_appid;
            /// <summary>
            /// Coin is an int and cash a double in every response type here.
            /// </summary>
            public int coin;
            public double cash;
        }
    }

    public class User_GetUserInfo
    {
        public const string Port_Name = "/app_login/api/v1/user_info";
        public const string Port_REQUEST_TYPE = "GET";

        [Serializable]
        public class DataSend
        {
            public string user_id = "user_id";
        }

        [Serializable]
        public class DataReceive
        {
            public string id;
            public string name;
            public string avatar;
            public string device_id;
            public string wechat_openid;
            public string wechat_appid;
            public string wechat_bound_at;
            public int coin;
            public double cash;
            public bool has_withdrawn;
            public string installed_at;
            public string inviter_id;
            public string invitation_code;
        }
    }

    public class Reward_GetReward
    {
        /// <summary>
        /// Same path as CreditHttpApiPath.MISSION_SUBMIT.
        /// </summary>
        public const string Port_Name = "/mission/api/v1/submit";
        public const string Port_REQUEST_TYPE = "GET";

        [Serializable]
        public class DataSend
        {
            public string user_id = "user_id";
            public string mission_id = "mission_id";
            public string multiple = "multiple";
            public string bonus = "bonus";
            public string channel = "channel";
            public string cost = "cost";
            public string shumei_device_id = "shumei_device_id";
            public string shumei_version_str = "shumei_version_str";
        }

        [Serializable]
        public class DataReceive
        {
            /// <summary>
            /// The reward record is kept as a loose dictionary rather than a typed class.
            /// </summary>
            public Dictionary<string, object> record;
            public int coin_delta;
            public double cash_delta;
            public int current_coin;
            public double current_cash;
            public int rest_count;
        }
    }

    public class Reward_GetRewardDouble
    {
        /// <summary>
        /// Multiplies an earlier submission: unlike submit, it needs the record_id of the reward
        /// being multiplied.
        /// </summary>
        public const string Port_Name = "/mission/api/v1/multiply";
        public const string Port_REQUEST_TYPE = "GET";

        [Serializable]
        public class DataSend
        {
            public string user_id = "user_id";
            public string mission_id = "mission_id";
            public string multiple = "multiple";
            public string record_id = "record_id";
        }

        [Serializable]
        public class DataReceive
        {
            public Dictionary<string, object> record;
            public int coin_delta;
            public double cash_delta;
            public int current_coin;
            public double current_cash;
            public int rest_count;
        }
    }

    public class Redeem_Cash
    {
        /// <summary>
        /// Uses the /f_withdraw prefix, which differs from the withdraw paths in CreditHttpApiPath.
        /// </summary>
        public const string Port_Name = "/f_withdraw/api/v1/request_cash_withdraw";
        public const string Port_REQUEST_TYPE = "GET";

        [Serializable]
        public class DataSend
        {
            public string user_id = "user_id";
            public string mission_id = "mission_id";
            public string comment = "comment";
            public string account = "account";
            public string contact = "contact";
        }
    }

    public class Redeem_GiftCard
    {
        public const string Port_Name = "/f_withdraw/api/v1/request_exchange";
        public const string Port_REQUEST_TYPE = "GET";

        [Serializable]
        public class DataSend
        {
            public string user_id = "user_id";
            public string gift_id = "gift_id";
            public string comment = "comment";
            public string email = "email";
        }
    }

}
