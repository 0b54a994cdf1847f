/*
 * Reward popup for coins, items and gas. Init builds per-type text templates keyed by the
 * PropertyType value and binds two ad views. Each opening resets its fields and parses the args.
 * It then shows either the regular bottom banner or the fake top banner unless ADControl is set,
 * bumps a shared counter, and reports whether doubling is offered to GetPropertyMgr. While the
 * double button is visible, the close button stays locked behind a countdown. Doubling registers a
 * reward holder with GetPropertyMgr before playing a rewarded ad. Plain closing shows a fullscreen
 * ad unless the fake view was the one shown.
 */
namespace SydaTia.Game
{
    using Ixberex;
    using Spine.Unity;
    using System;
    using System.Collections.Generic;
    using TaurusXAdSdk.Api;
    using UnityEngine;
    using UnityEngine.UI;

    public class GetPropertyPanel : AbstractAnimPanel
    {
        [SerializeField]
        private Image[] m_ImgIcons;
        [SerializeField]
        private Button m_BtnDouble;
        [SerializeField]
        private Text m_TxtMainValue;
        [SerializeField]
        private Text m_TxtFormula;
        [SerializeField]
        private Text m_TxtBtnWord;
        [SerializeField]
        private Text m_TxtClose;
        [SerializeField]
        private Button m_BtnClose;
        [SerializeField]
        private Button m_BtnCloseTemp;
        [SerializeField]
        private AdMixViewView m_AdView;
        [SerializeField]
        private AdMixViewView m_AdViewFake;

        private PropertyType m_Type;
        private BigInteger m_Reward;
        private string m_IconName;
        private string m_MissionId;
        private string m_DoubleId;
        private bool m_ShowDouble;

        /// <summary>
        /// Keys are (int)PropertyType, and the same number picks the icon by position in
        /// m_ImgIcons, so enum values must match the icon order.
        /// </summary>
        private Dictionary<int, string> m_MainWords;
        private Dictionary<int, string> m_BtnWords;

        /// <summary>
        /// Static, so the count of openings is shared by every instance and drives the banner
        /// choice below.
        /// </summary>
        public static int count = 0;
        /// <summary>
        /// Remembers which banner view was shown, so click and close handling hide the right one.
        /// </summary>
        private AdMixViewView m_CuurrentView;

        #region Lifecycle
        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_BtnCloseTemp.onClick.AddListener(OnClickClose);
            m_BtnClose.onClick.AddListener(OnClickClose);
            m_BtnDouble.onClick.AddListener(OnClickDouble);
            m_MainWords = new Dictionary<int, string>();
            m_MainWords.Add((int)PropertyType.Coin, "看视频+<color=#E65D27FF>{0}</color>铜钱");
            m_MainWords.Add((int)PropertyType.Item, "恭喜获得奖励<color=#E65D27FF>{0}</color>元宝");
            m_MainWords.Add((int)PropertyType.Gas, "恭喜升级!获得<color=#E65D27FF>{0}</color>元宝");

            m_BtnWords = new Dictionary<int, string>();
            m_BtnWords.Add((int)PropertyType.Coin, "看视频领取铜钱");
            m_BtnWords.Add((int)PropertyType.Item, "看视频元宝X2");
            m_BtnWords.Add((int)PropertyType.Gas, "看视频元宝X2");

            m_AdView.BindAdInterface("MainMixView");
            m_AdViewFake.BindAdInterface("FakeMixView");

            // With IsControl set the formula is hidden here; DealWithArgs applies the same rule
            // again for non-Gas rewards on each opening.
            if (TMonoSingleton<GameplayMgr>.S.IsControl)
            {              
                m_TxtFormula.gameObject.SetActive(false);
            }
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            OpenDependPanel<EngineUI>(EngineUI.MaskPanel);
            this.RegisterEvent(CreditEventID.OnCreditPtUpdate, UpdateFormula);
            this.RegisterEvent(CreditEventID.OnCreditPtUpdate, UpdateFormula);            
            this.RegisterEvent(SDKEventID.OnMixViewViewClicked, OnClick);
            // The prize pop coins come with the reward popup, DAILY_POP_COUNT times a day.
            if (DataClassHandler<CreditLocalData>.data.popBonusCount < TDCreditConstTable.GetKeyInt(CreditDefine.DAILY_POP_COUNT))
            {
                DataClassHandler<CreditLocalData>.data.DoPopBonus();
                TMonoSingleton<UIMgr>.S.OpenTopPanel(CreditUI.CreditPopPrizePanel);
            }
            // This resets per-opening state so values from an earlier opening do not carry over;
            // the banner choice below reads this opening's type.
            m_ShowDouble = false;
            m_BtnDouble.gameObject.SetActive(false);
            // The chained assignment clears all three ids together.
            m_MissionId = m_IconName = m_DoubleId = null;
            DealWithArgs(args);
            if (!TSingleton<CreditRemoteConfMgr>.S.adControlHandler.ADControl)
            {
                // The fake top banner needs three things: IsGasTaken is true, ctrUpDuration is
                // positive (which also avoids a modulo by zero), and count modulo that duration
                // equals ctrUpStart. For example, with duration 5 and start 2, the openings with
                // count 2, 7 and 12 use the fake view. A start of 5 or more never matches.
                if (IsGasTaken() && TSingleton<CreditRemoteConfMgr>.S.coinCtrHandler.ctrUpDuration > 0 && count % TSingleton<CreditRemoteConfMgr>.S.coinCtrHandler.ctrUpDuration == TSingleton<CreditRemoteConfMgr>.S.coinCtrHandler.ctrUpStart)
                {
                    m_CuurrentView = m_AdViewFake;
                    // The banner's vertical offset is the absolute anchored y of the fake view, so
                    // its layout sets where the top banner sits.
                    int bannerHight = Math.Abs((int)m_AdViewFake.GetComponent<RectTransform>().anchoredPosition.y);
                    m_AdViewFake.ShowAd(0, bannerHight, AdPosition.Top);
                }
                else
                {
                    m_CuurrentView = m_AdView;
                    m_AdView.ShowAd(0, -70, AdPosition.Bottom);
                }

            }
            // Incremented after the check, so the first opening tests count 0.
            count++;
            // m_ShowDouble is true only when args[2] was passed as true.
            TSingleton<GetPropertyMgr>.S.SetUnDoubleState(m_ShowDouble);
            m_BtnCloseTemp.gameObject.SetActive(false);
            // The temporary close button is hidden and only appears after the delay of 10.
            this.CallWithDelay(() =>
            {
                m_BtnCloseTemp.gameObject.SetActive(true);
            }, 10);
        }
        

        /// <summary>
        /// Ad-click events are ignored while the mix-ad display panel is on top; otherwise only the
        /// fake view hides itself.
        /// </summary>
        private void OnClick(int key, params object[] param)
        {
            if (UIMgr.S.FindTopPanel<int>() == (int)CreditUI.CreditMixAdDisplayPanel)
                return;
            if (m_CuurrentView != null && m_AdViewFake != null && m_CuurrentView == m_AdViewFake)
            {
                m_CuurrentView.HideAd();
            }
        }

        /// <summary>
        /// The expected argument layout is: 0 the type name, 1 the reward as a decimal string, 2 a
        /// bool for doubling, 3 and 4 the mission and double ids (read only when at least five are
        /// given), 5 the gas icon id, and 6 an analytics event name. With fewer than two args,
        /// m_Type keeps its previous value.
        /// </summary>
        private void DealWithArgs(params object[] args)
        {
            if (args != null && args.Length > 1)
            {
                m_Type = args[0].ToString().GetStringEnum<PropertyType>();
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("GetProperty", m_Type.ToString());
                int index = (int)m_Type;
                for (int i = 0; i < m_ImgIcons.Length; i++)
                {
                    // Only the icon at the type's index is left active.
                    m_ImgIcons[i].gameObject.SetActive(i == index);
                }
                m_Reward = new BigInteger(args[1].ToString());
                string value = BigIntToShortHelper.BigToShortString(m_Reward);
                // A type with no template shows just the shortened number.
                m_TxtMainValue.text = m_MainWords.ContainsKey(index)
                    ? string.Format(m_MainWords[index], value)
                    : value;
                if (m_BtnWords.ContainsKey(index))
                {
                    m_TxtBtnWord.text = m_BtnWords[index];
                }
                if (m_Type != PropertyType.Gas)
                {
                    m_TxtFormula.gameObject.SetActive(!TMonoSingleton<GameplayMgr>.S.IsControl);
                    UpdateFormula(0);
                }
                else
                {
                    m_TxtFormula.gameObject.SetActive(false);
                }

                if (args.Length > 2)
                {
                    // args[2] is unboxed, so anything but a boxed bool throws.
                    m_ShowDouble = (bool)args[2];
                    m_BtnDouble.gameObject.SetActive(m_ShowDouble);
                }
                if (args.Length > 4)
                {
                    m_MissionId = args[3] == null ? null : args[3].ToString();
                    m_DoubleId = args[4] == null ? null : args[4].ToString();
                }
                if(args.Length > 5 && args[5] != null)
                {
                    switch (m_Type)
                    {
                        case PropertyType.Gas:
                            m_IconName = args[5].ToString();
                            // The icon id must be numeric, because int.Parse turns it into the
                            // level whose spine asset is loaded.
                            var skelGrap = m_ImgIcons[index].GetComponentInChildren<SkeletonGraphic>();
                            if (skelGrap != null)
                            {
                                SetSpineAnimeById(skelGrap, int.Parse(m_IconName));
                            }
                            TMonoSingleton<AudioMgr>.S.PlaySound("mergeNew");
                            break;
                    }
                }
                // Cleared on each opening so an earlier opening's event name is not reused.
                m_DotVideoDouble = "";
                if (args.Length > 6)
                {
                    m_DotVideoDouble = args[6].ToString();
                }
            }
            // Close is locked only while the double button is visible. For example, with
            // m_CloseDuration 3 the label reads 3, then 2 and 1 on ticks 1 and 2, and at tick 3
            // OnCloseTick shows X and unlocks it.
            m_BtnClose.interactable = !m_BtnDouble.gameObject.activeSelf;
            if (!m_BtnClose.interactable)
            {
                // Any earlier countdown is cancelled before a new one is posted, so only one timer
                // updates the label.
                if (m_CloseTimer > 0)
                {
                    TMonoSingleton<Timer>.S.Cancel(m_CloseTimer);
                    m_CloseTimer = -1;
                }
                m_CloseTimer = TMonoSingleton<Timer>.S.Post2Really(OnCloseTick, 1, m_CloseDuration);
                m_TxtClose.text = m_CloseDuration.ToString();
            }
            else
            {
                m_TxtClose.text = "X";
            }
        }

        protected override void OnClose()
        {
            base.OnClose();
            // Stops the countdown, announces the close, and clears the double-offer state in
            // GetPropertyMgr.
            if (m_CloseTimer > 0)
            {
                TMonoSingleton<Timer>.S.Cancel(m_CloseTimer);
                m_CloseTimer = -1;
            }
            TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditGetPropClosed);
            TSingleton<GetPropertyMgr>.S.SetUnDoubleState(false);
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }

        /// <summary>
        /// The fullscreen ad is skipped only when the fake banner view was the one shown.
        /// </summary>
        private void OnClickClose()
        {
            HideSelfWithAnim();
            if (m_CuurrentView != null)
            {
                m_CuurrentView.HideAd();
                if (m_CuurrentView == m_AdViewFake) return;
            }
            TSingleton<GetPropertyMgr>.S.ShowFullscreenViewAd();
        }

        /// <summary>
        /// The holder is set before PlayAd so the success callback can find the reward data. The
        /// panel then closes at once without the hide animation.
        /// </summary>
        private void OnClickDouble()
        {
            if (!string.IsNullOrEmpty(m_DotVideoDouble))
            {
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent(m_DotVideoDouble, "");
            }
            if (m_CuurrentView != null)
            {
                m_CuurrentView.HideAd();
            }
            TSingleton<GetPropertyMgr>.S.SetHolder(SetPropertyHolder());
            GameExtensions.PlayAd("DoubleProperty_" + m_Type.ToString(), TSingleton<GetPropertyMgr>.S.OnPropertyAdFinishSuccess, "Reward0");
            TSingleton<GetPropertyMgr>.S.SetUnDoubleState(false);
            JudgeTakeGas();
            CloseSelfPanel();
        }

        /// <summary>
        /// The gas holder carries only the reward; an unlisted type yields null.
        /// </summary>
        private IGetPropertyHolder SetPropertyHolder()
        {
            switch (m_Type)
            {
                case PropertyType.Coin: return new GetCoinPropertyHolder { reward = m_Reward, missionId = m_MissionId, recordId = m_DoubleId };
                case PropertyType.Item: return new GetItemPropertyHolder { reward = m_Reward, missionId = m_MissionId, recordId = m_DoubleId, icon = m_IconName };
                case PropertyType.Gas: return new GetGasPropertyHolder { reward = m_Reward };
            }
            return null;
        }

        private void OnCloseTick(int count)
        {
            int cd = Mathf.Max(0, m_CloseDuration - count);
            if (cd <= 0)
            {
                m_TxtClose.text = "X";
                m_BtnClose.interactable = true;
                TMonoSingleton<Timer>.S.Cancel(m_CloseTimer);
                m_CloseTimer = -1;
            }
            else
            {
                m_TxtClose.text = cd.ToString();
            }
        }

        /// <summary>
        /// Runs only while the formula is visible. The text shows the shortened points and the
        /// value of strPt divided by todayRatio, with two decimals. For example, strPt "2500" with
        /// ratio 1000 shows 2.50. float.Parse follows the current culture.
        /// </summary>
        private void UpdateFormula(int key, params object[] args)
        {
            if (m_TxtFormula.gameObject.activeSelf)
            {
                m_TxtFormula.text = string.Format("{0} ≈ <color=#E65D27FF>{1:N2}</color>元",
                    BigIntToShortHelper.BigToShortString(DataClassHandler<CreditLocalData>.data.GetPts()),
                    float.Parse(DataClassHandler<CreditLocalData>.data.strPt) / DataClassHandler<CreditLocalData>.data.withdrawData.todayRatio
                    );
            }
        }
        #endregion
        #region Event handler

        /// <summary>
        /// Every back-key press returns PROCESS_AND_BLOCK, with no other handling here.
        /// </summary>
        public override BackKeyCodeResult OnBackKeyDown()
        {
            return BackKeyCodeResult.PROCESS_AND_BLOCK;
        }
        /// <summary>
        /// True for any non-Gas type, or once JudgeTakeGas has stored the player preference flag.
        /// </summary>
        private bool IsGasTaken()
        {
            if (m_Type != PropertyType.Gas || PlayerPrefs.GetInt("player_ad_take_gas", 0) > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The flag is set only after a Gas double is chosen and is never cleared here.
        /// </summary>
        private void JudgeTakeGas()
        {
            if (m_Type == PropertyType.Gas)
            {
                PlayerPrefs.SetInt("player_ad_take_gas", 1);
            }
        }

        #endregion

        #region Main Functions

        /// <summary>
        /// Loads the SkeletonDataAsset from Resources at SwordSpine/{id}/{spineRes}, rebuilds the
        /// graphic with Initialize(true), and loops animation "2" on track 0.
        /// </summary>
        private void SetSpineAnimeById(SkeletonGraphic skeletonGraphic, int id)
        {
            TDUpgradeItem cur = TDUpgradeItemTable.GetLvlItem(id);
            SkeletonDataAsset skel = Resources.Load<SkeletonDataAsset>(string.Format("SwordSpine/{0}/{1}", id, cur.spineRes));
            skeletonGraphic.skeletonDataAsset = skel;
            skeletonGraphic.Initialize(true);
            skeletonGraphic.AnimationState.SetAnimation(0, "2", true);
        }

        #endregion
        #region Private
        /// <summary>
        /// -1 means no close countdown is running.
        /// </summary>
        private int m_CloseTimer = -1;
        /// <summary>
        /// Number of timer ticks the close button stays locked when doubling is offered.
        /// </summary>
        private int m_CloseDuration = 3;
    

        /// <summary>
        /// Analytics event sent on double click; an empty value sends nothing.
        /// </summary>
        private string m_DotVideoDouble = "";
        #endregion
        #region Properties

        #endregion
    }
}
