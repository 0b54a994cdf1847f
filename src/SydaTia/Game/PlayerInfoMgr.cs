using System.Collections.Generic;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// Loads the saved player data on construction, and changes are then saved automatically. Also
    /// answers for the gas and for the piece levels on sale.
    /// </summary>
    public class PlayerInfoMgr : DataClassHandler<PlayerInfoData>
    {
        public static DataDirtyRecorder dataDirtyRecorder = new DataDirtyRecorder();

        private static Dictionary<int, MergeItemData> m_DicItemData = new Dictionary<int, MergeItemData>();

        public PlayerInfoMgr()
        {
            Load();
            EnableAutoSave();
        }

        /// <summary>
        /// A negative value is a payment: it is refused (false) when the gas would go below zero.
        /// </summary>
        public static bool AddGas(BigInteger value)
        {
            BigInteger count = data.GetGasCount() + value;
            if (count < 0)
            {
                return false;
            }
            data.SetGasCount(count);
            TSingleton<EventSystem>.S.Send(EventID.OnGasAdd, value);
            return true;
        }

        public static BigInteger GetGasCount()
        {
            return data.GetGasCount();
        }

        /// <summary>
        /// The sale data of a piece level, made once per level; null for a level the table lacks.
        /// </summary>
        public static MergeItemData GetUpgradeItemData(int lvl)
        {
            MergeItemData itemData;
            if (!m_DicItemData.TryGetValue(lvl, out itemData))
            {
                TDUpgradeItem conf = TDUpgradeItemTable.GetLvlItem(lvl);
                if (conf == null)
                {
                    return null;
                }
                itemData = new MergeItemData(conf);
                m_DicItemData.Add(lvl, itemData);
            }
            return itemData;
        }

        public static BigInteger GetBuyGasPrice(int lvl)
        {
            return new BigInteger(TDUpgradeItemTable.GetLvlItem(lvl).price);
        }

        public static bool CanBuybyGas(int lvl)
        {
            return GetGasCount() >= GetBuyGasPrice(lvl);
        }

        /// <summary>
        /// The level the main buy button buys: the highest level on sale for gas at the highest
        /// level reached.
        /// </summary>
        public static int GetCurrentID()
        {
            return TDUnlockLevelTable.GetData((int)data.maxLevel).level_Buy_Cash;
        }
    }
}
