/*
 * Drives start-up and the running session. InitGameplay loads saved data first, then either shows
 * the login panel and waits for LoginCallBack, or goes straight to loading resources and
 * StartGameplay. StartGameplay brings up the merge board, coin drops and pause/focus listeners,
 * then checks the stored last-play time to offer an offline reward and keeps that time refreshed.
 * Update ticks MergeMgr and ActivityModuleMgr every frame, and losing focus saves game data.
 */
using System.Collections.Generic;
using UnityEngine;
using Ixberex;
using DG.Tweening;
using System;

namespace SydaTia.Game
{
    /// <summary>
    ///负责管理整个游戏过程
    /// </summary>
    public class GameplayMgr : TMonoSingleton<GameplayMgr>
    {
        private ResLoader m_Loader;
        private SpritesHandler m_SprHandler;

        public Transform trsRootEffect;
        public Transform trsRootEntity;

        /// <summary>
        /// Id of the Post2Really timer created in StartTimeRecord.
        /// </summary>
        private int m_GameplayTimer;

        private bool m_Inited = false;
        private bool m_IsPlaying = false;

        public static bool m_IsCheatModule = false;
        private bool m_IsControl = false;

        public ResLoader ResLoader
        {
            get { return m_Loader; }
        }

        public SpritesHandler GameSprHandler
        {
            get { return m_SprHandler; }
        }

        public bool isPlaying
        {
            get { return m_IsPlaying; }
            set { m_IsPlaying = value; }
        }

        public bool IsControl
        {
            // True when the local flag is set or the remote control key is above zero; if
            // controlHandler is null, the lifted comparison is false, so only the local flag
            // counts.
            get { return m_IsControl || TSingleton<CreditRemoteConfMgr>.S.controlHandler?.ControlKey > 0; }
        }
        public void InitGameplay()
        {
            /// <summary> 调整触摸次数(添加游戏不需要多点触摸) </summary>
            Input.multiTouchEnabled = false;

            TSingleton<WeShareMgr>.S.Init();

            TMonoSingleton<CreditMgr>.S.InitInfo();
            TMonoSingleton<CreditMgr>.S.SetShareSlogan(Application.productName, TDCreditLanguageTable.GetFormat("share_text"), CreditDefine.INVITE_LINK);
            TMonoSingleton<DataAnalysisMgr>.S.AddIgnoreEvent("AppsflyerDataAdapter", new List<string>() { "merge_new_pig", "pig_click_buy" });

            /// <summary> 一定要优先加载数据，防止数据赋值为默认值 </summary>
            TSingleton<GameDataMgr>.S.Init();
            m_SprHandler = new SpritesHandler();

            // An empty userId means no earlier login, so gameplay waits for CreditLoginPanel to
            // raise OnLoginCallBack.
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.userId))
            {
                CreditLoginPanel.OnLoginCallBack += LoginCallBack;
                TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(UIID.LogoPanel);
                TMonoSingleton<UIMgr>.S.OpenTopPanel(CreditUI.CreditLoginPanel); 
            }
            else
            {
                TMonoSingleton<CreditMgr>.S.Init();
                LoadRes();
                TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(UIID.LogoPanel);
                StartGameplay();
            }
        }

        public void LoginCallBack(string isWxLogin)
        {
            // The work is posted to the timer with a delay argument of 1 instead of running inside
            // the panel callback; it repeats the logged-in branch of InitGameplay and passes the
            // login flag to CreditMgr.Init.
            TMonoSingleton<Timer>.S.Post2Scale((_) =>
                 {
                     TMonoSingleton<CreditMgr>.S.Init(isWxLogin);
                     LoadRes();
                     TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(CreditUI.CreditLoginPanel);
                     StartGameplay();
                 }, 1, 1);
        }
        private void Update()
        {
            TSingleton<MergeMgr>.S.Trick();
            TSingleton<ActivityModuleMgr>.S.Tick();
        }

        private void LoadRes()
        {
            // The loader is named after this class and must exist before InitGamePool, which hands
            // it to EffectControl.
            m_Loader = ResLoader.Allocate(GetType().Name);
            m_SprHandler = new SpritesHandler();
            InitGamePool();
            InitAudio();
        }

        private void StartGameplay()
        {
            TSingleton<GetPropertyMgr>.S.Init();
            InitGamePool();
            InitAudio();
            // Both handlers read a bool from args[0].
            TSingleton<EventSystem>.S.Register(EngineEventID.OnApplicationPauseChange, OnGamePauseChange);
            TSingleton<EventSystem>.S.Register(EngineEventID.OnApplicationFocusChange, OnGameFocusChange);
            TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(CreditUI.CreditLoginPanel);
            TSingleton<MergeMgr>.S.Init();
            TMonoSingleton<CreditMgr>.S.ShowEntryUI();
            TSingleton<DropCoinMgr>.S.Init();
            // CheckTimeReward also starts the regular last-play-time save through StartTimeRecord.
            CheckTimeReward();
        }
        #region 音频相关
        private void InitAudio()
        {
            var bgm = TMonoSingleton<AudioMgr>.S.PlayBg(TDConstTable.QueryString(ConstType.SOUND_MAINBGM, "场景共通_BGM_0"));
            TMonoSingleton<AudioMgr>.S.SetVolume(bgm, 1.0f);
            SoundButton.defaultClickSound = TDConstTable.QueryString(ConstType.SOUND_DEFAULT_BUTTON, "通用_按钮_0");

        }
        #endregion

        #region 缓存池相关
        protected void InitGamePool()
        {
            TMonoSingleton<EffectControl>.S.InitEffectControl(m_Loader);
        }

        #endregion
        /// <summary>
        /// Writes the current time at once, then schedules OnGameTimeRecord through Post2Really
        /// with 60 as its interval argument.
        /// </summary>
        public void StartTimeRecord()
        {
            OnGameTimeRecord(0);
            m_GameplayTimer = TMonoSingleton<Timer>.S.Post2Really(OnGameTimeRecord, 60, -1);
        }

        private void OnGamePauseChange(int key, params object[] args)
        {
            // A false args[0] means the game resumed; offline time is checked again without
            // starting a new record timer.
            if (!(bool)args[0])
            {
                Log.i("Game Unpause.");
                CheckTimeReward(true);
            }
        }

        private void OnGameFocusChange(int key, params object[] args)
        {
            bool isFoucs = (bool)args[0];

            // Only focus loss triggers a save.
            if (isFoucs)
                return;
            TSingleton<GameDataMgr>.S.Save();
        }
        private void OnGameTimeRecord(int count)
        {
            // Saves GameInfoData right away so the stored time is on disk, not only in memory.
            GameInfoDataMgr.SetLastPlayTime(CustomExtensions.GetTimeStamp());
            DataClassHandler<GameInfoData>.Save();
        }
        private void CheckTimeReward(bool isPauseCheck = false)
        {
            string timeString = DataClassHandler<GameInfoData>.data.lastPlayTimeString;

            // An empty or "0" stored time means there is no earlier session, so no offline reward
            // is offered.
            if (!string.IsNullOrEmpty(timeString) && timeString != "0")
            {
                DateTime start = new DateTime(1970, 1, 1, 0, 0, 0, 0);

                string curTimeString = CustomExtensions.GetTimeStamp();
                if (!string.IsNullOrEmpty(curTimeString))
                {
                    long curTimeStamp = Int64.Parse(curTimeString);
                    Int64.TryParse(timeString, out curTimeStamp);
                    // The stored value is read as milliseconds since the Unix epoch.
                    DateTime lastTimeStamp = start.AddMilliseconds(curTimeStamp);

                    // Example: a stored time ten minutes back gives 600 seconds, which is above
                    // the 120-second floor, so OfflinePanel opens with 600 once the guide is
                    // finished.
                    int offlineTime = (int)(DateTime.Now - lastTimeStamp).TotalSeconds;
                    if (offlineTime > 120 && GuideModule.GuideIsFinish())
                    {
                        //离线收钱
                        TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.OfflinePanel, null, offlineTime);
                    }
                }
            }

            // On resume the record timer is already running, so only the last-play time is
            // refreshed; calling StartTimeRecord here would schedule a second timer.
            if (isPauseCheck)
            {
                GameInfoDataMgr.SetLastPlayTime(CustomExtensions.GetTimeStamp());
                return;
            }

            StartTimeRecord();
        }

        /// <summary>
        /// 检测网络是否连接
        /// true：联网
        /// false：无连接
        /// </summary>
        public bool CheckisOnline()
        {
            // Only NotReachable counts as offline; carrier and local-network reachability both
            // return true.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                return false;
            }
            return true;
        }
    }
}
