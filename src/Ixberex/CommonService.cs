/*
 * Holds the credit feature's setup. A config asset loaded lazily from Resources supplies server
 * URLs and keys. Constant classes hold storage keys, mission ids, result texts and API paths. The
 * CreditMgr singleton wires these together. CreditMgr expects InitInfo first, which creates the
 * local info and subscribes to WeChat login events. Init then resets daily data on a new day,
 * initialises the server, task, wheel and remote-config managers, registers event handlers and
 * requests user info. Panel registration and table metadata are merged in through separate calls.
 * Local credit data is saved on focus changes and on quit, and the login subscriptions are removed
 * on quit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Logic;
using UnityEngine.SceneManagement;
using DG.Tweening;

namespace Ixberex
{
    /// <summary>
    /// ScriptableObject asset holding the HTTP and remote-config endpoints, signing key and WeChat
    /// app credentials. The static getters read them from the single instance that S loads.
    /// </summary>
    [Serializable]
    public class CreditHttpConfig : ScriptableObject
    {
        /// <summary>
        /// Full path including the Resources folder prefix. ResourcesPath2Path trims it before
        /// Resources.Load, which takes paths relative to a Resources folder.
        /// </summary>
        private const string CREDIT_HTTP_CONFIG_PATH = "Resources/Config/CreditHttpConfig";
        private static CreditHttpConfig s_Instance = null;

        [SerializeField]
        string m_BaseUrl = "http://203.0.113.10:8080";
        [SerializeField]
        string m_SignKey = "YOUR_SIGN_KEY";
        [SerializeField]
        string m_RemoteConfUrl = "http://203.0.113.11";
        [SerializeField]
        string m_RemoteConfAppName = "wbscc";
        [SerializeField]
        string m_WXAppid = "YOUR_WECHAT_APP_ID";
        [SerializeField]
        string m_WXSecret;

        /// <summary>
        /// Drops the first 10 characters, the length of "Resources/", so
        /// "Resources/Config/CreditHttpConfig" becomes "Config/CreditHttpConfig". A path shorter
        /// than 10 characters makes Substring throw ArgumentOutOfRangeException.
        /// </summary>
        private static string ResourcesPath2Path(string path)
        {
            return path.Substring(10);
        }

        /// <summary>
        /// Loads the asset and caches it in s_Instance. When nothing is found it logs and returns
        /// null. When the loaded object is not a CreditHttpConfig, the as cast also yields null.
        /// </summary>
        private static CreditHttpConfig LoadInstance()
        {
            UnityEngine.Object res = Resources.Load(ResourcesPath2Path(CREDIT_HTTP_CONFIG_PATH));
            if (res == null)
            {
                Log.e("Not Find Mail Config File.");
                return null;
            }

            s_Instance = res as CreditHttpConfig;
            return s_Instance;
        }

        public static CreditHttpConfig S
        {
            get
            {
                // A null result is not remembered as a failure, so every access retries the load
                // until the asset is found.
                if (s_Instance == null)
                {
                    s_Instance = LoadInstance();
                }
                return s_Instance;
            }
        }

        /// <summary>
        /// Each static getter goes through S, so it needs the asset to load; while S is null, the
        /// member access throws NullReferenceException.
        /// </summary>
        public static string baseUrl
        {
            get { return S.m_BaseUrl; }
        }

        public static string signKey
        {
            get { return S.m_SignKey; }
        }

        public static string remoteConfUrl
        {
            get { return S.m_RemoteConfUrl; }
        }

        public static string remoteConfAppName
        {
            get { return S.m_RemoteConfAppName; }
        }

        public static string wxAppid
        {
            get { return S.m_WXAppid; }
        }
        public static string wxSecret
        {
            get { return S.m_WXSecret; }
        }
    }
    /// <summary>
    /// Shared string constants: local save keys, configuration value keys, mission ids and types,
    /// credit kinds, user-facing result texts and the coin damping tables.
    /// </summary>
    public class CreditDefine
    {
        //本地数据保存字段
        public const string USERID_TEMP_SAVE_KEY = "userid_temp_save_key";
        public const string WXID_TEMP_SAVE_KEY = "wxid_temp_save_key";

        /// <summary>
        /// Key passed to CustomExtensions.CheckIsNewDay in CreditMgr.Init to detect a day change.
        /// </summary>
        public const string SIGN_DAY_KEY = "Creditest_StartDate";

        // The invitation link: copied by the invitation panel and shared with the slogan.
        public const string INVITE_LINK = "https://ad.toutiao.com/advertiser_package/dl/YOUR_PACKAGE_ID";
        public const string EVT_SHARE = "Credit_Share";

        public const string GAS_DURATION = "GAS_DURATION";
        public const string DAILY_DRAW_LIMIT = "DAILY_DRAW_LIMIT";
        public const string DRAW_AD_COUNT = "DRAW_AD_COUNT";
        public const string DAILY_DROP_COUNT = "DAILY_DROP_COUNT";
        public const string DAILY_DROP_DELAY = "DAILY_DROP_DELAY";
        public const string DAILY_POP_COUNT = "DAILY_POP_COUNT";
        public const string TASK_DOUBLE_LIMIT_TIME = "TASK_DOUBLE_LIMIT_TIME";
        public const string DEFAULT_CURRENCY_RATIO = "DEFAULT_CURRENCY_RATIO";
        public const string INIT_GAS = "INIT_GAS";
        public const string INIT_COIN = "INIT_COIN";
        public const string FREE_GAS_RATIO = "FREE_GAS_RATIO";

        public const string MOCK_APP_ID = "mock_appid";
        public const string SOCIAL_WECHAT = "wechat";

        public const string MISSION_DAILY_BONUS = "daily_bigbonus";
        public const string MISSION_DAILY_SHARE = "daily_share";
        public const string MISSION_DAILY_VIDEO = "daily_videoreward";
        public const string MISSION_DAILY_SPIN = "daily_roulette";
        public const string MISSION_INIT_COIN = "initial_coin";
        public const string MISSION_SIGN = "sign_";
        public const string MISSION_DAILY_DROPCOIN = "daily_dropcoin";
        public const string MISSION_DAILY_POPCOIN = "daily_popcoin";
        public const string MISSION_TYPE_GLOBAL = "global";
        public const string MISSION_TYPE_DAILY = "daily";
        public const string CREDIT_COIN = "coin";
        public const string CREDIT_CASH = "cash";
        public const string MISSION_BONUS_COST = "bouns_cost";



        /// <summary>
        /// User-facing result texts covering general success and failure, bad parameters or
        /// signature, server errors, mission limit violations and reward-doubling rejections.
        /// </summary>
        public const string CODE_OK = "操作成功";
        public const string CODE_ERR = "操作失败";
        public const string CODE_ERR_PARAM = "参数错误";
        public const string CODE_ERR_SIGN = "签名错误";
        public const string CODE_ERR_SERVER = "服务器错误";
        public const string CODE_MISSION_SIGNED = "今天已经签过到啦,请勿重复签到";
        public const string CODE_MISSION_GLOBAL_COUNT = "超出全局次数限制";
        public const string CODE_MISSION_DAILY_COUNT = "超出每日次数限制";
        public const string CODE_MISSION_DAYS_INTERVAL = "超出最短天数间隔限制";
        public const string CODE_MISSION_MINUTES_INTERVAL = "超出最短分钟数间隔限制";
        public const string CODE_MISSION_DAILY_BONUS = "超出当日任务奖励限额";
        public const string CODE_MISSION_BONUS_MAX = "超出任务单次奖励限制";
        public const string CODE_MULTIPLY_TWICE = "已经翻倍过了";
        public const string CODE_MULTIPLY_TIMEOUT = "已过可翻倍时间";
        public const string CODE_MULTIPLY_UNSUPPORTED = "奖励不支持翻倍";
        public const string CODE_MULTIPLY_TOO_BIG = "翻倍倍数异常";
        public const string CODE_MULTIPLY_ZERO_BONUS = "奖励为0,不可翻倍";

        /// <summary>
        /// Three coin thresholds and four random factors, each factor half the previous (1, 0.5,
        /// 0.25, 0.125).
        /// </summary>
        public static readonly int[] CREDIT_COIN_DAMPINGS = { 48000, 60000, 68000 };
        public static readonly float[] CREDIT_COINRANDOM_DAMPINGS = { 1f, 0.5f, 0.25f, 0.125f };
    }

    /// <summary>
    /// Relative endpoint paths grouped by service: login, invitation, mission, withdraw, storage,
    /// activity and checks.
    /// </summary>
    public class CreditHttpApiPath
    {
        //Login
        public const string REGISTER_GUEST = "/app_login/api/v1/register";
        public const string REGISTER_GUEST_SNS = "/app_login/api/v1/register_by_sns";
        public const string GET_USER_INFO = "/app_login/api/v1/user_info";

        public const string BIND_SNS = "/app_login/api/v1/bind";
        public const string BIND_SNS_CHECK = "/app_login/api/v1/bind_check";

        //Invitation
        public const string BIND_INVITE = "/invitation/api/v1/bind_invitation_code";
        public const string GET_INVITE_RECORDS = "/invitation/api/v1/get_invitation_records";

        //Mission
        public const string GET_MISSION_INFO = "/mission/api/v1/get_info";
        public const string MISSION_SUBMIT = "/mission/api/v1/submit";
        public const string MISSION_SUBMIT_MULTIPLY = "/mission/api/v1/multiply";//submit first
        public const string MISSION_QUERY = "/mission/api/v1/query";
        public const string MISSION_COUNT = "/mission/api/v1/count";
        //withdraw
        public const string GET_WITHDRAW_INFO = "/withdraw/api/v1/get_info";
        public const string REQUEST_WITHDRAW = "/withdraw/api/v1/request_withdraw";
        //Store
        public const string STORE_DATA = "/app_login/api/v1/store_data";
        public const string RETRIEVE_DATA = "/app_login/api/v1/retrieve_data";

        public const string GET_PRIZE_STATUS = "/activity/api/v1/get_prize_status";
        public const string GET_PRIZES_STATUS = "/activity/api/v1/get_prizes_status";
        public const string REPORT_COLLECT_PRIZE = "/activity/api/v1/report_collect_prize";
        public const string REPORT_CLAIM_PRIZE = "/activity/api/v1/report_claim_prize";
        public const string GET_ACTIVITY_CONF = "/activity/api/v1/get_activity_config";
        public const string GET_ACTIVITY_USER_ACCOUNT = "/activity/api/v1/get_user_account";
        public const string GET_ACTIVITY_USER_RECORDS = "/activity/api/v1/get_user_records";
        public const string DRAW_ACITIVITY_CASH = "/activity/api/v1/draw_activity_cash";
        public const string REQUEST_ACTIVITY_WITHDRAW = "/activity/api/v1/request_withdraw";
        public const string GET_ACTIVITY_WITHDRAW_RECORDS = "/activity/api/v1/get_withdraw_records";

        //CHECK
        public const string HEALTH_CHECK = "/common/api/v1/health_check";
        /// <summary>
        /// Contains a {{dealer_id}} placeholder that has to be replaced before the path can be
        /// requested.
        /// </summary>
        public const string MOCK_ACCOUNT = "/mock/yzh/api/v1/callback/{{dealer_id}}";
        public const string SHUMEI_REPORT_DEVICE_ID = "/shumei/api/v1/report_device_id";
    }


    public class CreditMgr : TMonoSingleton<CreditMgr>
    {
        /// <summary>
        /// Share texts written by SetShareSlogan and read by DoShare; they stay empty strings until
        /// set.
        /// </summary>
        string m_ShareTitle = "";
        string m_ShareDesc = "";
        string m_ShareUrl = "";
        /// <summary>
        /// Created in InitInfo and null before that call.
        /// </summary>
        CreditLocalInfoMgr m_LocalInfo;

        public enum CreditStyleType
        {
            Red=0,
            Blue=1,
        }
        CreditStyleType m_StyleType;
        /// <summary>
        /// The style defaults to Blue, which decides which style-specific panel set RegisterPanels
        /// adds.
        /// </summary>
        public override void OnSingletonInit()
        {
            m_StyleType = CreditStyleType.Blue;
        }

        public void InitInfo()
        {
            m_LocalInfo = new CreditLocalInfoMgr();

            // These subscriptions are removed in OnApplicationQuit. Each InitInfo call adds
            // another subscription, so it is meant to be called once.
            WeShareMgr.OnLoginSuccess += OnWechatLoginSuccess;
            WeShareMgr.OnLoginCancle += OnWechatLoginCancel;
            WeShareMgr.OnLoginFailed += OnWechatLoginFailed;
        }

        public void Init(string wechatId = null)
        {
            //检测是否跨天，跨天重置每日参数
            int dateDiff = CustomExtensions.CheckIsNewDay(CreditDefine.SIGN_DAY_KEY);
            // A positive day difference means the day changed since the last check, so daily
            // counters are reset before the managers are initialised.
            if (dateDiff > 0)
            {
                DataClassHandler<CreditLocalData>.data.ResetDailyParams();
            }

            TSingleton<CreditServerMgr>.S.Init();

            TSingleton<CreditTaskMgr>.S.Init();

            TSingleton<CreditWheelMgr>.S.Init();

            TSingleton<CreditRemoteConfMgr>.S.Init();

            Log.i("CreditMgr inited");
            // Handlers are registered before InitUserInfo, so a user-info-fetched event raised
            // during that call still reaches OnUserInfoFetched.
            TSingleton<EventSystem>.S.Register(CreditEventID.OnCreditTaskRewardGet, OnCreditTaskRewardGet);
            TSingleton<EventSystem>.S.Register(CreditEventID.OnCreditUserInfoFetched, OnUserInfoFetched);

            TSingleton<CreditServerMgr>.S.InitUserInfo(wechatId);
            // Fires the sign-in check task after all managers and handlers are in place.
            TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditTaskTrigger, CreditTaskType.CheckSign);
        }

        /// <summary>
        /// Runs once user info has arrived, so mission and withdraw info are requested only for a
        /// known user.
        /// </summary>
        void OnUserInfoFetched(int key, params object[] args)
        {
            //user is login already
            TSingleton<CreditServerMgr>.S.GetMissionInfo();
            TSingleton<CreditServerMgr>.S.GetWithdrawInfos();
        }
        public void RegisterPanels()
        {
            UIDataTable.SetABMode(true);

            // Common panels are always registered; the style only adds its own set on top, and Red
            // adds none.
            RegisterCreditsPanel_Common();
            switch (m_StyleType)
            {
                case CreditStyleType.Red:
                    RegisterCreditsPanel_Red();
                    break;
                case CreditStyleType.Blue:
                    RegisterCreditsPanel_Blue();
                    break;
            }
        }

        /// <summary>
        /// Returns a new array with the credit table metadata appended, leaving origin unchanged.
        /// With 3 origin entries, the result has 10: origin at indices 0–2 and the seven credit
        /// tables at 3–9 in the listed order. A null origin throws.
        /// </summary>
        public TDTableMetaData[] CombineMetaData(TDTableMetaData[] origin)
        {
            TDTableMetaData[] sourceData = new TDTableMetaData[]
            {
                SydaTia.Game.TDCreditAchievementTable.metaData,
                SydaTia.Game.TDCreditConstTable.metaData,
                SydaTia.Game.TDCreditWheelTable.metaData,
                SydaTia.Game.TDCreditWithdrawTable.metaData,
                SydaTia.Game.TDCreditTaskTable.metaData,
                SydaTia.Game.TDCreditSignTable.metaData,
                SydaTia.Game.TDCreditLanguageTable.GetLanguageMetaData()
            };
            TDTableMetaData[] res = new TDTableMetaData[origin.Length + sourceData.Length];
            origin.CopyTo(res, 0);
            sourceData.CopyTo(res, origin.Length);
            return res;
        }

        /// <summary>
        /// Builds constants and server lookup dictionaries from the credit tables, so it must run
        /// after the tables added by CombineMetaData have loaded.
        /// </summary>
        public void OnTableLoaded()
        {
            SydaTia.Game.TDCreditConstTable.InitConst();
            SydaTia.Game.TDCreditAchievementTable.InitAchievementServerDict();
            SydaTia.Game.TDCreditTaskTable.InitTaskServerDict();
        }

        public void ShowEntryUI()
        {
            TMonoSingleton<UIMgr>.S.OpenTopPanel<CreditUI>(CreditUI.CreditTopEntryPanel);
        }

        //外部调用进行分享，通过SetShareSlogan进行事先绑定
        public void SetShareSlogan(string title, string desc, string url)
        {
            m_ShareTitle = title;
            m_ShareDesc = desc;
            m_ShareUrl = url;
        }

        //执行分享
        public void DoShare()
        {
            // The share bonus is applied right after the share call, without waiting for any
            // result from it.
            TSingleton<SocialMgr>.S.ShareTextWithURL(m_ShareTitle, m_ShareDesc, m_ShareUrl);
            //分享奖励
            DataClassHandler<CreditLocalData>.data.DoShareBonus();
        }

        /// <summary>
        /// Forwards a completed task reward to analytics and then to the server; null or empty args
        /// are ignored.
        /// </summary>
        void OnCreditTaskRewardGet(int key, params object[] args)
        {
            if (args != null && args.Length != 0)
            {
                string missionKey = args[0].ToString();
                // The second analytics key swaps every "car" for "pig", so "car_run" becomes
                // "pig_run"; the unswapped key is passed as the first argument.
                string sa_eventKey = missionKey.Replace("car", "pig");
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent(missionKey, sa_eventKey);
                // Keys containing "daily" are mapped through RewardStepControl before submission;
                // any other key is submitted unchanged.
                if (missionKey.Contains("daily"))
                {
                    missionKey = TSingleton<SydaTia.Game.RewardStepControl>.S.GetMissionDailyTask(missionKey);
                }
                TSingleton<CreditServerMgr>.S.MissionSubmit(missionKey);
            }
        }

        #region RegisterCreditsPanel

        void RegisterCreditsPanel_Common()
        {
            // Each entry binds a panel id to its prefab path under the common folder.
            UIDataTable.AddPanelData<CreditUI>(CreditUI.CreditServerConnectPanel,
                null,
                "CreditPanels_Common/CreditServerConnectPanel/CreditServerConnectPanel");

            UIDataTable.AddPanelData<CreditUI>(CreditUI.CreditInvitationPanel,
    null,
    "CreditPanels_Common/CreditInvitationPanel/CreditInvitationPanel");

            UIDataTable.AddPanelData<CreditUI>(CreditUI.CreditGetInvitationPanel,
                null,
                "CreditPanels_Common/CreditGetInvitationPanel/CreditGetInvitationPanel");

            UIDataTable.AddPanelData<CreditUI>(CreditUI.CreditPopPrizePanel,
                null,
                "CreditPanels_Common/CreditPopPrizePanel/CreditPopPrizePanel");

            UIDataTable.AddPanelData<CreditUI>(CreditUI.CreditMixAdDisplayPanel,
                null,
                "CreditPanels_Common/CreditMixAdDisplayPanel/CreditMixAdDisplayPanel");
            
        }

        /// <summary>
        /// Blue prefabs live in per-panel folders, except CreditSignPanel_Blue, which sits in the
        /// task panel folder, and CreditWithdrawCommitPanel, which sits in the withdraw-confirm
        /// folder.
        /// </summary>
        void RegisterCreditsPanel_Blue()
        {
            UIDataTable.AddPanelData<CreditUI>(CreditUI.CreditCommonPopPanel,
                null,
                "CreditPanels_Blue/CreditCommonPopPanel/CreditCommonPopPanel_Blue");

            UIDataTable.AddPanelData<CreditUI>(CreditUI.CreditPopRecordPanel,
                null,
                "CreditPanels_Blue/CreditPopRecordPanel/CreditPopRecordPanel_Blue");

            UIDataTable.AddPanelData<CreditUI>(CreditUI.CreditWithdrawPanel,
                null,
                "CreditPanels_Blue/CreditWithdrawPanel/CreditWithdrawPanel_Blue");

            UIDataTable.AddPanelData<CreditUI>(CreditUI.CreditWithdrawConfirmPanel,
                null,
                "CreditPanels_Blue/CreditWithdrawConfirmPanel/CreditWithdrawConfirmPanel_Blue");


            UIDataTable.AddPanelData<CreditUI>(CreditUI.CreditTaskPanel,
                null,
                "CreditPanels_Blue/CreditTaskPanel/CreditTaskPanel_Blue");

            UIDataTable.AddPanelData<CreditUI>(CreditUI.CreditSignPanel,
                null,
                "CreditPanels_Blue/CreditTaskPanel/CreditSignPanel_Blue");

            UIDataTable.AddPanelData<CreditUI>(CreditUI.CreditWithdrawCommitPanel,
                null,
                "CreditPanels_Blue/CreditWithdrawConfirmPanel/CreditWithdrawCommitPanel");

            UIDataTable.AddPanelData<CreditUI>(CreditUI.CreditTopEntryPanel,
                null,
                "CreditPanels_Blue/CreditTopEntryPanel/CreditTopEntryPanel_Blue");

            UIDataTable.AddPanelData<CreditUI>(CreditUI.CreditMainPanel,
                null,
                "CreditPanels_Blue/CreditMainPanel/CreditMainPanel_Blue");

            UIDataTable.AddPanelData<CreditUI>(CreditUI.CreditWheelPanel,
                null,
                "CreditPanels_Blue/CreditWheelPanel/CreditWheelPanel_Blue");

            UIDataTable.AddPanelData<CreditUI>(CreditUI.CreditJackpotPanel,
                null,
                "CreditPanels_Blue/CreditJackpotPanel/CreditJackpotPanel_Blue");

            UIDataTable.AddPanelData<CreditUI>(CreditUI.CreditJackpotPopPanel,
                null,
                "CreditPanels_Blue/CreditJackpotPanel/CreditJackpotPopPanel_Blue");

            UIDataTable.AddPanelData<CreditUI>(CreditUI.CreditJackpotRulePanel,
                null,
                "CreditPanels_Blue/CreditJackpotPanel/CreditJackpotRulePanel_Blue");

            UIDataTable.AddPanelData<CreditUI>(CreditUI.CreditAchievementPanel,
                null,
                "CreditPanels_Blue/CreditAchievementPanel/CreditAchievementPanel_Blue");

        }

        void RegisterCreditsPanel_Red()
        {
            
        }

        #endregion
        /// <summary>
        /// Saves when focus is gained and also when it is lost, so local credit data is written
        /// when the app goes to the background.
        /// </summary>
        private void OnApplicationFocus(bool focusStatus)
        {
            DataClassHandler<CreditLocalData>.Save();
        }

        void OnApplicationQuit()
        {
            DataClassHandler<CreditLocalData>.Save();
            WeShareMgr.OnLoginSuccess -= OnWechatLoginSuccess;
            WeShareMgr.OnLoginCancle -= OnWechatLoginCancel;
            WeShareMgr.OnLoginFailed -= OnWechatLoginFailed;
        }

        /// <summary>
        /// Stores the login code as wechatId and marks the data dirty so it is saved. The bind
        /// request is sent here only when a server user id already exists.
        /// </summary>
        void OnWechatLoginSuccess(string tmpCode)
        {
            Log.e(">>>>>> wechat login success");
            DataClassHandler<CreditLocalData>.data.wechatId = tmpCode;
            DataClassHandler<CreditLocalData>.data.SetDataDirty();
            TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditUserWechatLogined, tmpCode);
            //如果已经获取服务器的id则直接进行绑定
            if (!String.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.userId))
            {
                TSingleton<CreditServerMgr>.S.BindUserWechat(CreditHttpConfig.wxAppid, tmpCode);
            }
        }

        /// <summary>
        /// Both failure and cancel only show a floating message; no state is changed.
        /// </summary>
        void OnWechatLoginFailed(string info)
        {
            TSingleton<FloatMessage>.S.ShowMsg("微信登录失败，请重试");
        }
        void OnWechatLoginCancel(string info)
        {
            TSingleton<FloatMessage>.S.ShowMsg("您已取消微信登录");
        }
        void Test()
        {

        }
    }


}
