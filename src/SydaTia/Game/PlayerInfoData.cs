using System.Collections.Generic;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// Saved player state: the gas (kept as its string form strGas), the pieces on the board (only
    /// the occupied slots), the highest level reached and today's extra sign reward.
    /// </summary>
    public class PlayerInfoData : IDataClass
    {
        public string strGas = "0";
        public uint maxLevel = 1;
        public List<SlotItemData> lstSlotItems;
        public bool m_IsGetExtraSignReward;

        private BigInteger m_GasCount;
        private Dictionary<int, SlotItemData> m_DicSlotItems;

        public PlayerInfoData()
        {
            SetDirtyRecorder(PlayerInfoMgr.dataDirtyRecorder);
        }

        public override void InitWithEmptyData()
        {
            strGas = TDCreditConstTable.GetKeyStr(CreditDefine.INIT_GAS);
            maxLevel = 1;
            lstSlotItems = new List<SlotItemData>();
            m_IsGetExtraSignReward = false;
            SetDataDirty();
        }

        public override void OnDataLoadFinish()
        {
            if (lstSlotItems == null)
            {
                lstSlotItems = new List<SlotItemData>();
            }
            m_GasCount = new BigInteger(strGas);
        }

        public BigInteger GetGasCount()
        {
            return m_GasCount;
        }

        public void SetGasCount(BigInteger count)
        {
            m_GasCount = count;
            strGas = m_GasCount.ToString();
            SetDataDirty();
        }

        /// <summary>
        /// The occupied slots by slot id, built from the saved list on first use.
        /// </summary>
        public Dictionary<int, SlotItemData> GetSlotItemDatas()
        {
            if (m_DicSlotItems == null)
            {
                m_DicSlotItems = new Dictionary<int, SlotItemData>();
                for (int i = 0; i < lstSlotItems.Count; i++)
                {
                    m_DicSlotItems[lstSlotItems[i].slotId] = lstSlotItems[i];
                }
            }
            return m_DicSlotItems;
        }

        /// <summary>
        /// Puts a piece of lvlId in the slot, or empties it when lvlId is -1. isNew marks a piece
        /// put there without a move on the board, which is then told to show it (OnCheatRefresh).
        /// Returns lvlId when it is a new highest level, which also opens the next buy level
        /// (OnBuyBtnClick), else 0.
        /// </summary>
        public int SetSlotItemData(int slotId, int lvlId, bool isNew = false)
        {
            Dictionary<int, SlotItemData> dic = GetSlotItemDatas();
            SlotItemData item;
            if (lvlId < 0)
            {
                if (dic.TryGetValue(slotId, out item))
                {
                    dic.Remove(slotId);
                    lstSlotItems.Remove(item);
                }
            }
            else if (dic.TryGetValue(slotId, out item))
            {
                item.lvlId = lvlId;
            }
            else
            {
                item = new SlotItemData { slotId = slotId, lvlId = lvlId };
                dic.Add(slotId, item);
                lstSlotItems.Add(item);
            }

            int newMaxLvl = 0;
            if (lvlId > maxLevel)
            {
                maxLevel = (uint)lvlId;
                newMaxLvl = lvlId;
            }
            SetDataDirty();

            if (isNew)
            {
                TSingleton<EventSystem>.S.Send(EventID.OnCheatRefresh, slotId, lvlId);
            }
            if (newMaxLvl > 0)
            {
                TSingleton<EventSystem>.S.Send(EventID.OnBuyBtnClick);
            }
            return newMaxLvl;
        }

        public void SetGetExtraSignReward()
        {
            m_IsGetExtraSignReward = true;
            SetDataDirty();
        }

        public void NewDay()
        {
            m_IsGetExtraSignReward = false;
            SetDataDirty();
        }
    }
}
