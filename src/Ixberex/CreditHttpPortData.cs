/*
 * Declares, for each credit server call, a nested class with the query keys to send and the types
 * its reply is read into. A caller reads a DataSend field for a key name and pairs it with its own
 * value. Replies carry their payload under data as a SubData, a list or an array, and some calls
 * share types: Mission_Submit_Multi reads into Mission_Submit.SubData and Get_Prizes_Status into
 * Get_Prize_Status.PrizeStatus. Fields of a reply class that the JSON lacks keep their defaults,
 * which is null for strings, lists and nested objects.
 */
using System;
using System.Collections.Generic;

namespace Ixberex
{
    /// <summary>
    /// Query keys and replies of the credit server. A DataSend field holds its own name, the query
    /// key; a DataReceive is filled by LitJson from the reply {"code","msg","data"}.
    /// </summary>
    public class CreditHttpPortData
    {
        /// <summary>
        /// Unlike the DataSend fields, these keys are constants, used through the class name with
        /// no instance; each value equals its member name.
        /// </summary>
        public class Common_Params
        {
            public const string device_id = "device_id";
            public const string platform = "platform";
            public const string package_name = "package_name";
            public const string version_code = "version_code";
            public const string timestamp = "timestamp";
            public const string sign = "sign";
        }

        /// <summary>
        /// Payload of UserDataReceive; coin is a whole number while cash is a double, so fractional
        /// cash amounts read without loss.
        /// </summary>
        [Serializable]
        public class UserData
        {
            public string id;
            public string name;
            public string avatar;
            public string device_id;
            public string wechat_openid;
            public string wechat_appid;
            public string invitation_code;
            public int coin;
            public double cash;
            public bool has_withdrawn;
            public bool is_new;
        }

        /// <summary>
        /// Guest_Register, Guest_Register_Social, Get_User_Info and Bind_Social declare no reply
        /// type of their own; this is the one reply class here whose payload is a UserData.
        /// </summary>
        [Serializable]
        public class UserDataReceive
        {
            public int code;
            public string msg;
            public UserData data;
        }

        public class Guest_Register
        {
            [Serializable]
            public class DataSend
            {
                public string installed_ts = "installed_ts";
                public string initial_coin = "initial_coin";
                public string is_risky = "is_risky";
            }
        }

        /// <summary>
        /// Carries the three Guest_Register keys, plus channel and the binding keys of Bind_Social
        /// except user_id, so the registration keys and the binding keys go in one request.
        /// </summary>
        public class Guest_Register_Social
        {
            [Serializable]
            public class DataSend
            {
                public string installed_ts = "installed_ts";
                public string initial_coin = "initial_coin";
                public string is_risky = "is_risky";
                public string channel = "channel";
                public string app_id = "app_id";
                public string bind_type = "bind_type";
                public string bind_code = "bind_code";
            }
        }

        public class Get_User_Info
        {
            [Serializable]
            public class DataSend
            {
                public string user_id = "user_id";
            }
        }

        public class Bind_Social
        {
            [Serializable]
            public class DataSend
            {
                public string app_id = "app_id";
                public string user_id = "user_id";
                public string bind_type = "bind_type";
                public string bind_code = "bind_code";
            }
        }

        /// <summary>
        /// Has no fields, so no value of the reply is kept in it; Mission_Count and
        /// Report_Collect_Prize declare the same empty reply.
        /// </summary>
        public class Bind_Social_Check
        {
            [Serializable]
            public class DataReceive
            {
            }
        }

        public class Bind_Invitation
        {
            [Serializable]
            public class DataSend
            {
                public string user_id = "user_id";
                public string code = "code";
            }

            [Serializable]
            public class SubData
            {
                public int current_coin;
                public int award;
            }

            [Serializable]
            public class DataReceive
            {
                public int code;
                public string msg;
                public SubData data;
            }
        }

        /// <summary>
        /// Of the five keys sent, the reply keeps only the total and valid counts: this type has no
        /// field for a detail list, so any list sent back for with_detail is not read.
        /// </summary>
        public class Get_Invitation_Record
        {
            [Serializable]
            public class DataSend
            {
                public string user_id = "user_id";
                public string with_detail = "with_detail";
                public string day = "day";
                public string activity_id = "activity_id";
                public string page_size = "page_size";
            }

            [Serializable]
            public class SubData
            {
                public int total;
                public int valid;
            }

            [Serializable]
            public class DataReceive
            {
                public int code;
                public string msg;
                public SubData data;
            }
        }

        public class Get_Mission_Info
        {
            [Serializable]
            public class DataSend
            {
                public string user_id = "user_id";
            }

            /// <summary>
            /// limit_type is "global", "daily" or "once".
            /// </summary>
            [Serializable]
            public class MissionInfo
            {
                public string id;
                public string limit_type;
                /// <summary>
                /// A double here, while the bonus of Mission_Submit.Record and Mission_Query.Record
                /// is an int; code that moves a bonus from one to the other must convert it.
                /// </summary>
                public double bonus;
            }

            [Serializable]
            public class DataReceive
            {
                public int code;
                public string msg;
                /// <summary>
                /// The list itself, with no SubData wrapper; an empty JSON array gives an empty
                /// list, and a missing one leaves null.
                /// </summary>
                public List<MissionInfo> data;
            }
        }

        public class Mission_Submit
        {
            [Serializable]
            public class DataSend
            {
                public string user_id = "user_id";
                public string mission_id = "mission_id";
                public string multiple = "multiple";
                public string cost = "cost";
                public string bonus = "bonus";
                public string channel = "channel";
            }

            /// <summary>
            /// Has the same three fields as Mission_Query.Record but is a separate type, so one
            /// cannot be assigned to the other without copying field by field.
            /// </summary>
            [Serializable]
            public class Record
            {
                public string id;
                public string mission_id;
                public int bonus;
            }

            [Serializable]
            public class SubData
            {
                public int current_coin;
                public int coin_delta;
                /// <summary>
                /// cash_delta is the one double in this SubData; the coin values are ints.
                /// </summary>
                public double cash_delta;
                public Record record;
            }

            [Serializable]
            public class DataReceive
            {
                public int code;
                public string msg;
                public SubData data;
            }
        }

        /// <summary>
        /// Sends record_id in place of cost, bonus and channel, and its reply uses
        /// Mission_Submit.SubData, so changing that class changes how both replies are read.
        /// </summary>
        public class Mission_Submit_Multi
        {
            [Serializable]
            public class DataSend
            {
                public string user_id = "user_id";
                public string mission_id = "mission_id";
                public string multiple = "multiple";
                /// <summary>
                /// record_id is the only key here that Mission_Submit's DataSend does not also
                /// have.
                /// </summary>
                public string record_id = "record_id";
            }

            [Serializable]
            public class DataReceive
            {
                public int code;
                public string msg;
                public Mission_Submit.SubData data;
            }
        }

        public class Mission_Query
        {
            [Serializable]
            public class DataSend
            {
                public string user_id = "user_id";
                public string mission_id = "mission_id";
                public string days = "days";
                public string page_size = "page_size";
                public string page_index = "page_index";
            }

            [Serializable]
            public class Record
            {
                public string id;
                public string mission_id;
                public int bonus;
            }

            [Serializable]
            public class SubData
            {
                public int total;
                /// <summary>
                /// Kept apart from total; nothing in this type ties total to records.Count, and a
                /// reply without records leaves the list null.
                /// </summary>
                public List<Record> records;
            }

            [Serializable]
            public class DataReceive
            {
                public int code;
                public string msg;
                public SubData data;
            }
        }

        public class Mission_Count
        {
            [Serializable]
            public class DataSend
            {
                public string user_id = "user_id";
                public string mission_id = "mission_id";
                public string days = "days";
            }

            /// <summary>
            /// Has Mission_Query's keys without the paging ones, and an empty reply type.
            /// </summary>
            [Serializable]
            public class DataReceive
            {
            }
        }

        /// <summary>
        /// Sends user_id, key and value; Retrieve_Data sends the same user_id and key, and its
        /// reply echoes key beside value.
        /// </summary>
        public class Store_Data
        {
            [Serializable]
            public class DataSend
            {
                public string user_id = "user_id";
                public string key = "key";
                public string value = "value";
            }

            /// <summary>
            /// overwritten sits beside code in the reply, not under data.
            /// </summary>
            [Serializable]
            public class DataReceive
            {
                public int code;
                public bool overwritten;
            }
        }

        /// <summary>
        /// Returns the stored value as a string, so structured text kept through Store_Data must be
        /// parsed again by the caller.
        /// </summary>
        public class Retrieve_Data
        {
            [Serializable]
            public class DataSend
            {
                public string user_id = "user_id";
                public string key = "key";
            }

            [Serializable]
            public class SubData
            {
                public string key;
                public string value;
            }

            [Serializable]
            public class DataReceive
            {
                public int code;
                public string msg;
                public SubData data;
            }
        }

        public class Get_Withdraw_Info
        {
            [Serializable]
            public class DataSend
            {
                public string user_id = "user_id";
            }

            /// <summary>
            /// Shares no type with the mission records of Mission_Submit or Mission_Query: it has
            /// its own amount, texts and int limit.
            /// </summary>
            [Serializable]
            public class MissionRecord
            {
                public string id;
                public double amount;
                public string text;
                public string description;
                public int limit;
            }

            [Serializable]
            public class SubData
            {
                public int today_exchange_rate;
                public List<MissionRecord> missions;
            }

            [Serializable]
            public class DataReceive
            {
                public int code;
                public string msg;
                public SubData data;
            }
        }

        public class Withdraw_Request
        {
            [Serializable]
            public class DataSend
            {
                public string user_id = "user_id";
                public string mission_id = "mission_id";
                public string real_name = "real_name";
                public string id_card = "id_card";
                public string pay_remark = "pay_remark";
                public string comment = "comment";
                public string channel = "channel";
            }

            [Serializable]
            public class SubData
            {
                /// <summary>
                /// Read as a double here, while the Mission_Submit and Bind_Invitation replies read
                /// current_coin as an int.
                /// </summary>
                public double current_coin;
            }

            [Serializable]
            public class DataReceive
            {
                public int code;
                public string msg;
                public SubData data;
            }
        }

        public class Get_Prize_Status
        {
            [Serializable]
            public class DataSend
            {
                public string prize_id = "prize_id";
            }

            [Serializable]
            public class PrizeStatus
            {
                public string id;
                public string name;
                /// <summary>
                /// Four int counters: a rest and a max each for claim and for collect.
                /// </summary>
                public int rest_claim_number;
                public int rest_collect_number;
                public int max_claim_number;
                public int max_collect_number;
            }

            /// <summary>
            /// Has code and data but no msg field.
            /// </summary>
            [Serializable]
            public class DataReceive
            {
                public int code;
                public PrizeStatus data;
            }
        }

        public class Get_Prizes_Status
        {
            [Serializable]
            public class DataSend
            {
                /// <summary>
                /// One key for all ids, so several ids go in a single value.
                /// </summary>
                public string prize_ids = "prize_ids";
            }

            /// <summary>
            /// Keeps only the data array, with no code, so this type alone cannot tell success from
            /// failure; a reply without data leaves the array null.
            /// </summary>
            [Serializable]
            public class DataReceive
            {
                public Get_Prize_Status.PrizeStatus[] data;
            }
        }

        public class Report_Collect_Prize
        {
            [Serializable]
            public class DataSend
            {
                public string user_id = "user_id";
                public string prize_id = "prize_id";
            }

            [Serializable]
            public class DataReceive
            {
            }
        }

        /// <summary>
        /// Unlike Report_Collect_Prize, whose reply type is empty, this one keeps the code.
        /// </summary>
        public class Report_Claim_Prize
        {
            [Serializable]
            public class DataSend
            {
                public string user_id = "user_id";
                public string prize_id = "prize_id";
            }

            [Serializable]
            public class DataReceive
            {
                public int code;
            }
        }
    }
}
