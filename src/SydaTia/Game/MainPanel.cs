/*
 * Drives the home screen. It wires each button and the sound toggle to handlers that mostly play
 * the click sound and open another panel, some also logging an analytics entrance event. It keeps
 * labels in sync with shared data through the event system. Init registers the avatar and
 * draw-complete handlers and paints them once. Each open registers the currency, task red-point,
 * gas, buy, sign, drag and activity handlers, then refreshes currency, sign and sound state. The
 * buy area depends on m_CurrentBuyLvl, which sets the shown level and price and whether the buy
 * button or the not-enough-gas button is visible.
 */
using DG.Tweening;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class MainPanel : AbstractPanel
    {
        [SerializeField] private Button m_BtnPlayerInfo;
        [SerializeField] private Button m_BtnDraw;
        [SerializeField] private GamingBtnBoost m_BtnBoost;
        [SerializeField] private Button m_BtnRule;
        [SerializeField] private Button m_BtnTask;
        [SerializeField] private Button m_BtnActivity;
		[SerializeField] private Button m_BtnTime;
		[SerializeField] private Button m_BtnSign;
        [SerializeField] private Toggle m_ToggleSound;
        [SerializeField] private Button m_BtnShop;
        [SerializeField] private Button m_BtnBuy;

        [SerializeField] private Button m_BtnGasNotEnough;
        [SerializeField] private Text m_TxtCoins;
        [SerializeField] private Text m_TxtBuyLvl;
        [SerializeField] private Text m_TxtBuyCost;
        [SerializeField] private RawImage m_RImgHead;
        [SerializeField] private GameObject m_ObjRedpointTask;
        [SerializeField] private GameObject m_ObjDrawFree;
        /// <summary>
        /// Level the buy button purchases. OnUIInit replaces the initial 1 before the first label
        /// update, and OnBuyBtnClick replaces it again.
        /// </summary>
        private int m_CurrentBuyLvl = 1;
        private bool m_IsDrag;
        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_BtnPlayerInfo.onClick.AddListener(OnClickPlayerInfo);
            m_BtnDraw.onClick.AddListener(OnClickDraw);
            m_BtnRule.onClick.AddListener(OnClickRule);
            m_BtnSign.onClick.AddListener(OnClickSign);
            m_BtnActivity.onClick.AddListener(OnClickActivity);
            m_BtnTime.onClick.AddListener(OnClickTime);
            m_BtnBoost.BtnBg.onClick.AddListener(OnClickBoost);
            // Starts the breathing animation on the sign button once at init. UpdateSign later
            // only toggles the button's visibility.
            Anim.PlayBreathEffect(m_BtnSign.transform, 1f, 0f);
            m_BtnTask.onClick.AddListener(OnClickTask);
            m_ToggleSound.onValueChanged.AddListener(OnToggleSound);
            m_BtnShop.onClick.AddListener(OnClickShop);
            m_BtnBuy.onClick.AddListener(OnClickBuy);
            m_BtnGasNotEnough.onClick.AddListener(OnClickBuyGasNotEnough);

			// The level must be read before UpdateBuyBtnInfo, which builds the level label, price
			// and button state from it.
			m_CurrentBuyLvl = PlayerInfoMgr.GetCurrentID();
            UpdateBuyBtnInfo(0);
            // The task red point stays hidden until an OnCreditTaskRedPoint event carries true.
            m_ObjRedpointTask.gameObject.SetActive(false);
            // These two handlers are registered at init rather than on open. They are then called
            // directly with a dummy key so the avatar and free-draw badge are correct before any
            // event arrives.
            RegisterEvent<CreditEventID>(CreditEventID.OnCreditUserInfoFetched, UpdateHeadImage);
            RegisterEvent<EventID>(EventID.OnDrawComplete, DrawComplete);
            UpdateHeadImage(0, "");
            DrawComplete(0, "");
            // UpdateActivityBtn immediately sets the activity button's visibility from the wheel
            // activity state.
            m_BtnActivity.gameObject.SetActive(false);
            UpdateActivityBtn();
		}

        private void UpdateActivityBtn()
        {
            // Visible only while the wheel activity is running. HandleEvent re-evaluates this on
            // OnResetActivity.
            m_BtnActivity.gameObject.SetActive(ActivityDataMgr.GetWheelActivityData().IsDuring());
        }
        private void UpdateHeadImage(int key, params object[] parm)
        {
            TSingleton<CacheImageMgr>.S.SetWechatHeadIcon(m_RImgHead, DataClassHandler<CreditLocalData>.data.m_Avatar);
        }
        private void DrawComplete(int key, params object[] parm)
        {
            // The badge shows while free daily draws remain: a dailyCount of 1 shows it, 0 hides
            // it.
            var isShowFreeRedPoint = DataClassHandler<CreditLocalData>.data.drawData.dailyCount > 0;
            m_ObjDrawFree.SetActive(isShowFreeRedPoint);
        }

        protected override void OnPanelOpen(params object[] args)
        {

            base.OnPanelOpen(args);
            // These registrations happen on every open. The two drag events and OnResetActivity
            // share HandleEvent, which switches on the event id.
            RegisterEvent<CreditEventID>(CreditEventID.OnCreditPtUpdate, UpdatePt);
            RegisterEvent<CreditEventID>(CreditEventID.OnCreditTaskRedPoint, OnCreditTaskRedPoint);
            RegisterEvent<EventID>(EventID.OnGasAdd, UpdateBuyBtnInfo);
            RegisterEvent<EventID>(EventID.OnBuyBtnClick, OnBuyBtnClick);
            RegisterEvent<CreditEventID>(CreditEventID.OnCreditDoSign, UpdateSign);
            RegisterEvent<EventID>(EventID.OnBeginDrag, HandleEvent);
            RegisterEvent<EventID>(EventID.OnEndDrag, HandleEvent);
            RegisterEvent<EventID>(EventID.OnResetActivity, HandleEvent);

            // Direct calls with a dummy key so the currency label and sign button are right before
            // any update event fires.
            UpdatePt(0);
            UpdateSign(0);
			// Only the sound flag is read here. Setting isOn fires onValueChanged when the value
			// differs, and OnToggleSound then writes the same value to both music and sound.
			m_ToggleSound.isOn = TMonoSingleton<AudioMgr>.S.isSoundEnable;

            // After the guide is finished and while the wheel activity runs, the wheel entry panel
            // opens after a delay of 1 passed to CallWithDelay. This happens on each opening of
            // this panel.
            if(GuideModule.GuideIsFinish()&&ActivityDataMgr.GetWheelActivityData().IsDuring())
            {
                this.CallWithDelay(action: () => {
                    TMonoSingleton<UIMgr>.S.OpenPanel<WheelActUIID>(WheelActUIID.EnterPanel);
                 }, 1);
            }
        }

        protected override void OnClose()
        {
            base.OnClose();

        }

        private void OnClickBuyGasNotEnough()
        {
            // Passes the Gas property type, the current gas supply value as a string, and true as
            // the panel's parameters.
            TMonoSingleton<UIMgr>.S.OpenTopPanel<UIID>(UIID.GetPropertyPanel, parms: new object[] { PropertyType.Gas, TSingleton<MergeMgr>.S.GetGasSupplyVal().ToString(),true});
        }

        private void UpdateBuyBtnInfo(int key, params object[] args)
        {
            UpdateBuyButtonUI();
            // Whether the gas covers the current level decides which of the two buy buttons is
            // shown.
            UpdateBuyButtonUIState(PlayerInfoMgr.CanBuybyGas(m_CurrentBuyLvl));
        }

        private void OnBuyBtnClick(int key, params object[] args)
        {
            // Re-reads the current id because a buy event may have moved it. The price and state
            // are then rebuilt from the new level.
            m_CurrentBuyLvl = PlayerInfoMgr.GetCurrentID();
            UpdateBuyBtnInfo(key, args);
            
        }


        private void OnCreditTaskRedPoint(int key, params object[] args)
        {
            // Events without a payload are ignored. args[0] is cast to bool, so any other type
            // would throw.
            if (args != null && args.Length > 0)
            {
                m_ObjRedpointTask.gameObject.SetActive((bool)args[0]);
            }
        }

        private void UpdateBuyButtonUI()
        {
            m_TxtBuyLvl.text = "Lv. " + m_CurrentBuyLvl;
            // The price comes from the upgrade item for the current level and is shortened by
            // BigToShortString before formatting.
            m_TxtBuyCost.text = string.Format("消耗{0}铜钱",BigIntToShortHelper.BigToShortString(PlayerInfoMgr.GetUpgradeItemData(m_CurrentBuyLvl).GetIntPrice()));
        }

        private void UpdateBuyButtonUIState(bool canbuy)
        {
            // Exactly one of the two buttons is visible at a time.
            m_BtnGasNotEnough.gameObject.SetActive(!canbuy);
            m_BtnBuy.gameObject.SetActive(canbuy);
        }

        private void UpdatePt(int key, params object[] args)
        {
            m_TxtCoins.text = string.Format("元宝: {0}", DataClassHandler<CreditLocalData>.data.strPt);
        }

        private void UpdateSign(int key, params object[] args)
        {
            var isGettedExtra = DataClassHandler<PlayerInfoData>.data.m_IsGetExtraSignReward;
            var isTodayGetted = DataClassHandler<CreditLocalData>.data.signData.isGetDaily();
            // The button hides only when both rewards are taken. Extra taken but daily not yet
            // taken keeps it visible, and so does the reverse.
            m_BtnSign.gameObject.SetActive(!isGettedExtra||!isTodayGetted);
        }

        private void OnClickPlayerInfo()
        {
            // Ignored while GameplayMgr reports IsControl, so no sound plays either.
            if (TMonoSingleton<GameplayMgr>.S.IsControl)
                return;
            TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString(ConstType.SOUND_DEFAULT_BUTTON));
            TMonoSingleton<UIMgr>.S.OpenPanel<UIID>(UIID.MyInfoPanel);
        }

        private void OnClickDraw()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString(ConstType.SOUND_DEFAULT_BUTTON));
            TMonoSingleton<UIMgr>.S.OpenPanel<UIID>(UIID.DrawPanel);
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("draw_entrance_click", "0");
        }

        private void OnClickRule()
        {
            // In cheat mode the rule button instead raises the max level by one. For example,
            // maxLevel 5 asks SetSlotItemData for 6. If the returned level is 1 to 20, it submits
            // a "newpig_6" mission and sends OnNewMaxLvl. Level 2 also shows the guide property
            // panel with the item icon and unlock prize. The play-count task trigger is sent
            // whatever the result.
            if (GameplayMgr.m_IsCheatModule)
            {
                var newMaxLvl = DataClassHandler<PlayerInfoData>.data.SetSlotItemData(0, (int)DataClassHandler<PlayerInfoData>.data.maxLevel + 1, true);
                if (newMaxLvl > 0&&newMaxLvl<=20)
                {
                   var item = TDUpgradeItemTable.GetLvlItem(newMaxLvl);
                   if(newMaxLvl==2)
                   {
                        var unlockitem = PlayerInfoMgr.GetUpgradeItemData(newMaxLvl);
                        TMonoSingleton<UIMgr>.S.OpenTopPanel<UIID>(UIID.GuidePropertyPanel, parms: new object[] { item.icon, unlockitem.GetUnlockPrize() });
                    }
                   TSingleton<CreditServerMgr>.S.MissionSubmit(string.Format("{0}{1}", "newpig_", newMaxLvl), multiple: 1);
                   TSingleton<EventSystem>.S.Send(EventID.OnNewMaxLvl);
                }
                TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditTaskTrigger, CreditTaskType.CheckPlayCount);
            }
            else
            {
                TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString(ConstType.SOUND_DEFAULT_BUTTON));
                TMonoSingleton<UIMgr>.S.OpenPanel<UIID>(UIID.RulePanel);
            }
        }

        private void OnClickTask()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString(ConstType.SOUND_DEFAULT_BUTTON));
            TMonoSingleton<UIMgr>.S.OpenPanel<CreditUI>(CreditUI.CreditTaskPanel);
        }

        private void OnClickSign()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString(ConstType.SOUND_DEFAULT_BUTTON));
            // The sign panel opens only when HttpTime reports internet. Otherwise the click only
            // plays the sound.
            if (TSingleton<HttpTime>.S.IsHasInternet())
            {
                TMonoSingleton<UIMgr>.S.OpenPanel<CreditUI>(CreditUI.CreditSignPanel);
            }
        }

        private void OnClickActivity()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString(ConstType.SOUND_DEFAULT_BUTTON));
            TMonoSingleton<UIMgr>.S.OpenPanel<WheelActUIID>(WheelActUIID.ActivityPanel);
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("activity_entrance_click", "mainpanel");
		}

        private void OnClickTime()
        {
            // Unlike the other entrances, this one plays no click sound.
            TMonoSingleton<UIMgr>.S.OpenPanel<TimeActUIID>(TimeActUIID.EnterPanel);
        }

		private void OnClickBoost()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString(ConstType.SOUND_DEFAULT_BUTTON));
            TSingleton<TipsMgr>.S.ShowSingleTipsMsg(TipsType.Boost, "");
        }

        private void OnToggleSound(bool isOn)
        {
            // The single toggle controls both music and sound effects.
            TMonoSingleton<AudioMgr>.S.isMusicEnable = isOn;
            TMonoSingleton<AudioMgr>.S.isSoundEnable = isOn;
        }

        private void OnClickShop()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString(ConstType.SOUND_DEFAULT_BUTTON));
            TMonoSingleton<UIMgr>.S.OpenPanel<UIID>(UIID.ShopPanel);
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("shop_entrance_click", "0");
        }

        private void OnClickBuy()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString(ConstType.SOUND_DEFAULT_BUTTON));
            // The full-container check runs before any gas is spent, so a full board never charges
            // the price.
            if (TSingleton<MergeMgr>.S.isFull)
            {
                Log.i("container full");
                TSingleton<FloatMessage>.S.ShowMsg("栏位已满,请合成或回收武器");
                return;
            }

            var data = PlayerInfoMgr.GetUpgradeItemData(m_CurrentBuyLvl);
            // AddGas is given the negative price. The purchase handler and analytics run only if
            // it returns true.
            if(PlayerInfoMgr.AddGas(-data.GetIntPrice()))
            {
                data.GetHandler().ClickButton();
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("pig_click_buy");
            }
        }

        private void OnClickMine()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString(ConstType.SOUND_DEFAULT_BUTTON));
            TMonoSingleton<UIMgr>.S.OpenPanel<UIID>(UIID.MyInfoPanel);
        }

        private void OnClickCollection()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString(ConstType.SOUND_DEFAULT_BUTTON));
        }

        private void HandleEvent(int eventID, params object[] args)
        {
            // Event ids other than the three cases are ignored.
            switch ((EventID)eventID)
            {
                case EventID.OnBeginDrag:
                    {
                      // Hides the buy button's parent object for the length of a drag and restores
                      // it on OnEndDrag.
                      m_BtnBuy.transform.parent.gameObject.SetActive(false);
                    }
                    break;
                case EventID.OnEndDrag:
                    {
                        m_BtnBuy.transform.parent.gameObject.SetActive(true);
                    }
                    break;
                case EventID.OnResetActivity:
                    {
                        UpdateActivityBtn();
                    }
                    break;
            }
        }

        public override BackKeyCodeResult OnBackKeyDown()
        {
            // The back tip shows only after the guide. The key is still consumed during the guide,
            // because the result is PROCESS_AND_BLOCK in both cases.
            if (GuideModule.GuideIsFinish())
            {
                TSingleton<TipsMgr>.S.ShowSingleTipsMsg(TipsType.Back, "");
            }
            return BackKeyCodeResult.PROCESS_AND_BLOCK;
        }
    }

}
