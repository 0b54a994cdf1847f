/*
 * 测试所用数据结构集
 */

using System;
using Ixberex;
using System.Collections.Generic;

namespace SydaTia.Game {



    //获取用户信息

    public class Account_User_Query_Data_Receive
    {
        public List<keyValue> infoList;

        public string userToken;

        /// <summary>
        /// Parses the JSON with MiniJSON. userToken and userData must both be present, and userData
        /// must be a list of objects with name and value, or indexing throws.
        /// </summary>
        public Account_User_Query_Data_Receive(string json)
        {
            var resultDict = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;

            userToken = resultDict["userToken"].ToString();
            var userData = resultDict["userData"] as List<object>;
            infoList = new List<keyValue>();
            for (int i = 0; i < userData.Count; i++)
            {
                infoList.Add(new keyValue(userData[i] as Dictionary<string, object>));
            }



        }

    }

    /// <summary>
    /// A single name/value pair. Both are read with ToString, so a missing key throws
    /// KeyNotFoundException and a null value throws NullReferenceException.
    /// </summary>
    public class keyValue
    {
        public string name;
        public string value;

        public keyValue(Dictionary<string, object> obj)
        {
            name = obj["name"].ToString();
            value = obj["value"].ToString();
        }



    }
    public class Game_All_Data
    {
        public List<Game_Info_Data> game_Info_Datas;


        /// <summary>
        /// Requires a top-level game_lists key; a null or empty list leaves game_Info_Datas empty.
        /// Each item must contain game_icon_url_square, game_name, slogan and game_id.
        /// </summary>
        public Game_All_Data(string json)
        {
            game_Info_Datas = new List<Game_Info_Data>();
            var resultDict = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;

            var gameList = resultDict["game_lists"] as List<object>;
            if (gameList != null && gameList.Count > 0)
            {
                for (int i = 0; i < gameList.Count; i++)
                {
                    var temp = gameList[i] as Dictionary<string, object>;
                    Game_Info_Data itemData = new Game_Info_Data();

                    // The icon is taken from the square variant key.
                    itemData.game_icon_url = temp["game_icon_url_square"].ToString();
                    itemData.game_name = temp["game_name"].ToString();
                    itemData.slogan = temp["slogan"].ToString();
                    itemData.game_id = temp["game_id"].ToString();
                    game_Info_Datas.Add(itemData);
                }
            }

        }
    }
    public class Game_Info_Data
    {
        public string game_icon_url;
        public string game_name;
        public string slogan;
        public string game_id;
    }

    public class Amazon_Moment_Reward_Data
    {
        public string rewardNotificationText;
        public string rewardNotificationUrl;
        public string rewardImageUrl;
        public string campaignEndDate;

        /// <summary>
        /// Strips quotes and braces, splits on commas and returns the first piece after its first
        /// colon. For example, {"img":"a.png","w":"1"} becomes img:a.png,w:1 and yields "a.png".
        /// Without a colon, IndexOf is -1 and the whole first piece is returned. Null or empty
        /// input gives null.
        /// </summary>
        public string GetImageUrl()
        {
            if (String.IsNullOrEmpty(rewardImageUrl))
            {
                return null;
            }

            List<string> sub1 = rewardImageUrl.Replace("\"", "").Replace("{", "").Replace("}", "").String2ListString(",");

            int rIndex = sub1[0].IndexOf(":");
            return sub1[0].Substring(rIndex + 1);
        }
    }
     public class Amazon_Moment_RewardInfo_Data
    {
        public string rewardNotificationText;
        public string rewardImageUrl;
        public int remainingRewardCount;
        public int remainingRewardCountInCurrentMonth;
        public int remainingConsumptionCount;
        public int remainingActionCount;

        /// <summary>
        /// Same parsing as GetImageUrl, applied to the notification text.
        /// </summary>
        public string GetNotificationText()
        {
            if (String.IsNullOrEmpty(rewardNotificationText))
            {
                return null;
            }

            List<string> sub1 = rewardNotificationText.Replace("\"", "").Replace("{", "").Replace("}", "").String2ListString(",");

            int rIndex = sub1[0].IndexOf(":");
            return sub1[0].Substring(rIndex + 1);
        }
        /// <summary>
        /// Same steps as Amazon_Moment_Reward_Data.GetImageUrl.
        /// </summary>
        public string GetImageUrl()
        {
            if (String.IsNullOrEmpty(rewardImageUrl))
            {
                return null;
            }

            List<string> sub1 = rewardImageUrl.Replace("\"", "").Replace("{", "").Replace("}", "").String2ListString(",");

            int rIndex = sub1[0].IndexOf(":");
            return sub1[0].Substring(rIndex + 1);
        }
    }
}
