using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// One piece level on sale: its price, the prize for first reaching it (from the table until
    /// the server's mission info sets it) and the handler that buys it.
    /// </summary>
    public class MergeItemData
    {
        private TDUpgradeItem m_Conf;
        private int m_UnlockPrize;
        private MergeItemHandler m_Handler;

        public MergeItemData(TDUpgradeItem conf)
        {
            m_Conf = conf;
            m_UnlockPrize = conf.unlockPrize;
            m_Handler = new MergeItemHandler(conf.level);
        }

        public BigInteger GetIntPrice()
        {
            return PlayerInfoMgr.GetBuyGasPrice(m_Conf.level);
        }

        public int GetUnlockPrize()
        {
            return m_UnlockPrize;
        }

        public void SetUnlockPrize(int prize)
        {
            m_UnlockPrize = prize;
        }

        public MergeItemHandler GetHandler()
        {
            return m_Handler;
        }
    }
}
