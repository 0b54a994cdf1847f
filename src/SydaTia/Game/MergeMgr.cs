/*
 * Runs the merge board. It owns the drag-and-drop container and item pool, writes every slot
 * change into PlayerInfoData, and recomputes income from that saved data. Init opens the game
 * panels and enables Trick, which GameplayMgr calls every frame to pay the summed profit of all
 * slots once per GAS_DURATION interval, or twice as often while boosted. RegisterDragnDrop must
 * run before any slot operation, since it creates the pool and container and restores saved items.
 * Each change ends in CalcCurProfit, which raises OnProfitCalced.
 */
using System.Collections.Generic;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 合并管理
    /// </summary>
    public class MergeMgr : TSingleton<MergeMgr>
    {
        private DragnDropContainer m_Container;
        private GameObjectPool m_Pool;

        /// <summary>
        /// Per-second rate shown to the player: total slot profit divided by GAS_DURATION, doubled
        /// while boosted.
        /// </summary>
        private BigInteger m_CurProfit;
        public BigInteger curProfit
        {
            get
            {
                return m_CurProfit;
            }
        }
        public string strCurProfit
        {
            get
            {
                return BigIntToShortHelper.BigToShortString(m_CurProfit, "", BigIntToShortHelper.ShortType.ShortLine);
            }
        }
        /// <summary>
        /// Undivided total profit of all slots; this is the amount OnProfitTimerCount adds at each
        /// payout.
        /// </summary>
        private BigInteger m_CurProfitInside;

        private Queue<int> m_QueGiftBox = new Queue<int>();

        private int m_TimerAutoMerge = -1;

        private List<int> m_GasSupplyLadder;

        /// <summary>
        /// Payout interval, read from GAS_DURATION in Init.
        /// </summary>
        private float m_ProfitTime = 1f;

        /// <summary>
        /// Time.time of the last payout.
        /// </summary>
        private float m_Time;
        private bool m_IsInit = false;
        private float m_CurProfitTime;

        public void Init()
        {

            TSingleton<EventSystem>.S.Register(CreditEventID.OnCreditMissionInfoFetched, OnCreditMissionInfoFetched);

            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.GamingPanel);
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.MainPanel);
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.WorldUIPanel);
            m_GasSupplyLadder = Helper.String2ListInt(TDCreditConstTable.GetKeyStr("FREE_GAS_RATIO"), "|");
            m_ProfitTime = TDCreditConstTable.GetKeyInt("GAS_DURATION");
            m_Time = Time.time;
            m_IsInit = true;
        }

        public void Trick()
        {
            if (!m_IsInit) { return; }
            // This is recomputed each frame, so a boost starting or ending applies at the next
            // check; for example, GAS_DURATION 5 pays every 5 s, or every 2.5 s while boosted.
            m_CurProfitTime = DataClassHandler<GameInfoData>.data.IsBoost() ? m_ProfitTime * 0.5f : m_ProfitTime;
            if (Time.time - m_Time >= m_CurProfitTime)
            {
                // The reference moves to the current time rather than adding the interval, so a
                // long frame delays later payouts instead of paying twice.
                m_Time = Time.time;
                OnProfitTimerCount(0);
            }
        }

        /// <summary>
        /// 注册拖拽动画
        /// </summary>
        /// <param name="container"></param>
        /// <param name="item"></param>
        public void RegisterDragnDrop(DragnDropContainer container, DragnDropItem item)
        {
            // The pool is built from the passed item's GameObject, and later items come from
            // m_Pool.Allocate.
            m_Pool = TMonoSingleton<GameObjectPoolMgr>.S.CreatePool("mergeItemPool", item.gameObject, 30, 5);
            m_Container = container;
            m_Container.Init();
            //检测数据
            LoadInitSlotData();
        }

        public bool isFull
        {
            get
            {
                return m_Container.isFull;
            }
        }
        /// <summary>
        /// 生成一个新的物体
        /// </summary>
        /// <returns></returns>
        public bool GenNewItem(int lvlId = 1)
        {
            // Takes the next empty slot; null means the board is full, and the player sees a float
            // message instead.
            var slot = m_Container.PopEmptySlot();
            if (slot != null)
            {
                slot.SetItem(GenDragnDropItem(), lvlId);
                // Saved data is updated before CalcCurProfit because profit is summed from
                // PlayerInfoData, not from the container.
                DataClassHandler<PlayerInfoData>.data.SetSlotItemData(slot.id, lvlId);
                CalcCurProfit();
                TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditTaskTrigger, CreditTaskType.CheckBuyCount);
                return true;
            }
            else
            {
                TSingleton<FloatMessage>.S.ShowMsg("栏位已经满啦！");
                Log.e("full");
                return false;
            }
        }

        /// <summary>
        /// 最终的位置变动
        /// </summary>
        /// <param name="src"></param>
        /// <param name="des"></param>
        public void SwitchItemData(DragnDropSlot src, DragnDropSlot des)
        {
            // -1 marks an empty slot in saved data; both ends are rewritten so that a swap and a
            // move into an empty slot are both stored correctly.
            DataClassHandler<PlayerInfoData>.data.SetSlotItemData(src.id, src.item == null ? -1 : src.item.itemId);
            DataClassHandler<PlayerInfoData>.data.SetSlotItemData(des.id, des.item == null ? -1 : des.item.itemId);
            CalcCurProfit();
        }

        /// <summary>
        /// 移除某个栏位
        /// </summary>
        public void RemoveItemData(DragnDropSlot src)
        {
            DataClassHandler<PlayerInfoData>.data.SetSlotItemData(src.id, -1);
            CalcCurProfit();
        }


        public void MergeItemData(DragnDropSlot src, DragnDropSlot des)
        {
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("pig_merge_times");
            // The source slot is cleared and the target raised one level; for example, two level-3
            // items leave the source at -1 and the target at 4.
            DataClassHandler<PlayerInfoData>.data.SetSlotItemData(src.id, -1);
            // A positive return is treated as a newly reached highest level; zero or less skips
            // the unlock steps.
            int retMaxLvl = DataClassHandler<PlayerInfoData>.data.SetSlotItemData(des.id, des.item.itemId + 1);
            if (retMaxLvl > 0)
            {
                //生成的物体是最大物体
                var newThing = TDUpgradeItemTable.GetLvlItem(retMaxLvl);

                // Level 2 opens the guide panel with the item icon and the unlock prize that
                // OnCreditMissionInfoFetched sets.
                if (retMaxLvl == 2)
                {
                    //引导做一次弹屏
                    MergeItemData info = PlayerInfoMgr.GetUpgradeItemData(retMaxLvl);
                    TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.GuidePropertyPanel, null, newThing.icon, info.GetUnlockPrize());
                }

                // The mission id is newpig_ plus the level, e.g. newpig_7.
                TSingleton<CreditServerMgr>.S.MissionSubmit(string.Format("{0}{1}", "newpig_", retMaxLvl), 0, 0, 1);
                TSingleton<EventSystem>.S.Send(EventID.OnNewMaxLvl);
            }
            TMonoSingleton<AudioMgr>.S.PlaySound("merge1");
            CalcCurProfit();
            TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditTaskTrigger, CreditTaskType.CheckPlayCount);

            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("merge_new_pig", retMaxLvl.ToString());
            // Every fifth level sends an extra event; for example, level 10 gives
            // unlock_new_pig_10.
            if (retMaxLvl > 0 && retMaxLvl % 5 == 0)
            {
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent($"unlock_new_pig_{retMaxLvl}", "0");
            }
        }

        #region 内部实现
        private void LoadInitSlotData()
        {
            // Restores saved slots: each container slot whose id has saved data gets a pooled item
            // at the saved level, and is passed to PopEmptySlot, the same call GenNewItem uses to
            // take a free slot.
            foreach (int id in m_Container.dictAllSlots.Keys)
            {
                var playerData = DataClassHandler<PlayerInfoData>.data.GetSlotItemDatas();
                if (playerData.ContainsKey(id))
                {
                    var slot = m_Container.dictAllSlots[id];
                    slot.SetItem(GenDragnDropItem(), playerData[id].lvlId);
                    m_Container.PopEmptySlot(slot);
                }
            }
            CalcCurProfit();
        }

        private DragnDropItem GenDragnDropItem()
        {
            // Returns null when the pool gives nothing; callers pass the result straight to
            // SetItem.
            var go = m_Pool.Allocate();
            if (go != null)
            {
                go.SetActive(true);
                return go.GetComponent<DragnDropItem>();
            }
            return null;
        }
        public void RecylePrefab(DragnDropItem item, bool returnGas = false)
        {
            // With returnGas, the recycle price from the item's level row is credited; a level
            // with no row credits nothing.
            if (returnGas)
            {
                TDUpgradeItem data = TDUpgradeItemTable.GetLvlItem(item.itemId);
                if (data != null)
                    PlayerInfoMgr.AddGas(new BigInteger(data.priceRecycle));
            }
            m_Pool.Recycle(item.gameObject);
            // The saved slot data is not changed here, so profit drops only once a caller such as
            // RemoveItemData clears the slot.
            CalcCurProfit();
        }
        #endregion

        public void CalcCurProfit()
        {
            m_CurProfitInside = 0;
            m_CurProfit = 0;
            //计算当前的收益值
            for (int i = 0; i < DataClassHandler<PlayerInfoData>.data.lstSlotItems.Count; i++)
            {
                TDUpgradeItem data =
                    TDUpgradeItemTable.GetLvlItem(DataClassHandler<PlayerInfoData>.data.lstSlotItems[i].lvlId);
                m_CurProfit += data == null ? 0 : new BigInteger(data.profit);
                m_CurProfitInside += data == null ? 0 : new BigInteger(data.profit);
            }
            //每分钟个单位的比例
            m_CurProfit /= TDCreditConstTable.GetKeyInt("GAS_DURATION");
            m_CurProfit = DataClassHandler<GameInfoData>.data.IsBoost() ? m_CurProfit * 2 : m_CurProfit;
            TSingleton<EventSystem>.S.Send(EventID.OnProfitCalced);
        }

        private void OnProfitTimerCount(int count)
        {
            //数值：总油量的数值
            PlayerInfoMgr.AddGas(m_CurProfitInside);
            TMonoSingleton<AudioMgr>.S.PlaySound("coinnew");
            //弹窗
            m_Container.ShowItemPopInfo();
        }

        /// <summary>
        /// 补充油的参数
        /// </summary>
        public BigInteger GetGasSupplyVal()
        {
            // The price comes from the unlock-level row for the player's highest level, using its
            // level_Buy_Cash value.
            return PlayerInfoMgr.GetBuyGasPrice(TDUnlockLevelTable.GetData((int)DataClassHandler<PlayerInfoData>.data.maxLevel).level_Buy_Cash);
        }

        /// <summary>
        /// 后台活动信息返回
        /// </summary>
        /// <param name="key"></param>
        /// <param name="args"></param>
        private void OnCreditMissionInfoFetched(int key, params object[] args)
        {
            // args[0] must be the mission-info reply; only entries with limit_type global map to
            // an item by server id, and each one's bonus becomes that level's unlock prize.
            if (args != null && args.Length > 0) {
                CreditHttpPortData.Get_Mission_Info.DataReceive dataReceive = (CreditHttpPortData.Get_Mission_Info.DataReceive)args[0];

                for (int i = 0; i < dataReceive.data.Count; i++) {
                    string type = dataReceive.data[i].limit_type;
                    if (type == "global") {
                        TDUpgradeItem conf = TDUpgradeItemTable.GetServerItem(dataReceive.data[i].id);
                        if (conf != null) {
                            MergeItemData info = PlayerInfoMgr.GetUpgradeItemData(conf.level);
                            if(info != null) {
                                info.SetUnlockPrize((int)dataReceive.data[i].bonus);
                            }
                        }
                    }
                }
            }
        }
    }
}
