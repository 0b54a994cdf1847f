/*
 * Loads a remote-config value containing JSON that describes activity UI images, colours and two
 * reward lists, and deserialises it into CDNConf. The handler starts with a CDNConf built by the
 * parameterless constructor. That constructor fills in built-in paths, colours and rewards only
 * when DarkLauncher returns the exact string "True" for isReserveTestTag; otherwise every field
 * stays null. A successful fetch swaps in a newly deserialised object, and a failed or rejected
 * one leaves the current object unchanged.
 */
using UnityEngine;
using Proyecto26;
using LitJson;
using System.Collections.Generic;

namespace Ixberex
{
    public class CreditRCCDNHandler : CreditRCHandler
    {
        private string m_Key = "cdn_remote";
        /// <summary>
        /// The object is created eagerly so CDNConf is never null before the fetch. Its contents
        /// depend on the test flag checked in its constructor.
        /// </summary>
        private CDNConf m_CDNConf = new CDNConf();

        /// <summary>
        /// Each call returns whichever instance is current. A reference taken before the fetch
        /// completes keeps pointing at the old object after m_CDNConf is replaced.
        /// </summary>
        public CDNConf CDNConf
        {
            get { return m_CDNConf; }
        }
        public CreditRCCDNHandler(string key)
        {
            m_Key = key;
        }
        /// <summary>
        /// 获取CDNRemoteControl配置
        /// </summary>
        /// <param name="channelId"></param>
        public override void Init(string channelId)
        {
            base.Init(channelId);
            FetchCDNConf(channelId);
        }

        void FetchCDNConf(string channelId = "all")
        {
            RestClient.Request(TSingleton<CreditRemoteConfMgr>.S.GetRequestHelper_Get(m_Key, channelId)).Then(response =>
            {
                if (response.StatusCode == 200 && string.IsNullOrEmpty(response.Error))
                {
                    var data = JsonMapper.ToObject<RemoteConfResponse>(response.Text);
                    if (data != null && data.success)
                    {
                        // The v field is itself a JSON string, so it is parsed a second time, into
                        // CDNConf. If that parse throws, the previous configuration stays in
                        // place.
                        m_CDNConf = JsonMapper.ToObject<CDNConf>(data.data.v);
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError(response.StatusCode + " >>> " + response.Error);
                }
            }, reject =>
            {
                UnityEngine.Debug.LogError(reject.Message);
            }).Catch(e => UnityEngine.Debug.LogError(e));
        }
    }

    /// <summary>
    /// The public field names double as the JSON keys that LitJson matches when mapping the remote
    /// value.
    /// </summary>
    public class CDNConf
    {
        public string act_title;
        /// <summary>
        /// Colour fields hold eight hex digits, as the defaults below show.
        /// </summary>
        public string act_titleColor;
        public string act_bgColor;
        public string act_piecetitleColor;
        public string act_enter;
        public string act_wheelBtn;
        public string act_WheelBg;
        public string act_pieceTitle;
        public string act_pieceBg;
        public string act_pieceSliderBg;
        public string act_pieceSlider;
        public string act_pieceRoot;
        public string act_rewardBg;
        public string act_rewardBgSelect;
        public string act_tubiao_duijiang;
        public string act_tubiao_guizhe;
        public string act_tubiao_jiangp;
        public string act_redeem_title;
        /// <summary>
        /// The reward and piece lists are separate. The same image can appear in both with a
        /// different order or name.
        /// </summary>
        public List<CDNReward> act_rewards;
        public List<CDNReward> act_pieces;


        public CDNConf()
        {
            // The string comparison is ordinal and case-sensitive against bool.TrueString. Any
            // other returned value, including lower-case "true", leaves all fields null.
            if (DarkLauncher.S.Get("isReserveTestTag") == bool.TrueString)
            {
                // Image values are relative paths that share a common folder prefix.
                act_title = "1215/gn_activity_title.png";
                act_titleColor = "FFFFFFFF";
                act_bgColor = "a0e3faff";
                act_piecetitleColor = "2a7acaff";
                act_enter = "1215/gn_activity_enter.png";
                act_wheelBtn = "1215/gn_activity_wheelbtn.png";
                act_WheelBg = "1215/gn_activity_wheelbg.png";
                act_pieceTitle = "1215/gn_activity_piecetitle.png";
                act_pieceBg = "1215/gn_activity_piecebg.png";
                act_pieceSliderBg = "1215/gn_piece_sliderbg.png";
                act_pieceSlider = "1215/gn_piece_slider.png";
                act_pieceRoot = "1215/gn_activity_pieceroot.png";
                act_rewardBg = "1215/gn_activity_rewardbg.png";
                act_rewardBgSelect = "1215/gn_activity_rewardselect.png";
                act_tubiao_duijiang = "1215/gn_tubiao_duijiang.png";
                act_tubiao_guizhe = "1215/gn_tubiao_guizhe.png";
                act_tubiao_jiangp = "1215/gn_tubiao_jiangp.png";
                act_redeem_title = "1215/gn_redeem_title.png";

                // Each default list has eight entries. The piece list reuses reward images, and
                // the fourth image appears twice under different names.
                act_rewards = new List<CDNReward>() {
                    new CDNReward("1215/gn_jiangpin_1.png","华为nova5Pro"),
                    new CDNReward("1215/gn_jiangpin_2.png","蓝牙音箱"),
                    new CDNReward("1215/gn_jiangpin_3.png","苏泊尔电饭煲"),
                    new CDNReward("1215/gn_jiangpin_4.png","元宝大礼包"),
                    new CDNReward("1215/gn_jiangpin_5.png","小米扫地机器人"),
                    new CDNReward("1215/gn_jiangpin_6.png","运动双肩包"),
                    new CDNReward("1215/gn_jiangpin_7.png","百雀羚抗皱套装"),
                    new CDNReward("1215/gn_jiangpin_8.png","幸运大礼包"),
                };
                act_pieces = new List<CDNReward>()
                {
                    new CDNReward("1215/gn_jiangpin_1.png","华为nova5Pro"),
                    new CDNReward("1215/gn_jiangpin_3.png","苏泊尔电饭煲"),
                    new CDNReward("1215/gn_jiangpin_5.png","小米扫地机器人"),
                    new CDNReward("1215/gn_jiangpin_6.png","运动双肩包"),
                    new CDNReward("1215/gn_jiangpin_2.png","蓝牙音箱"),
                    new CDNReward("1215/gn_jiangpin_7.png","百雀羚抗皱套装"),
                    new CDNReward("1215/gn_jiangpin_4.png","16,666元宝"),
                    new CDNReward("1215/gn_jiangpin_4.png","33,336元宝"),
                };
            }
        }
    }
    /// <summary>
    /// Pairs an image path with a display name for one reward entry.
    /// </summary>
    public class CDNReward
    {
        public string rewardImg;
        public string rewardName;
        /// <summary>
        /// This parameterless constructor lets LitJson create instances when it deserialises the
        /// reward lists.
        /// </summary>
        public CDNReward()
        {

        }
        public CDNReward(string img, string name)
        {
            rewardImg = img;
            rewardName = name;
        }
    }
}
