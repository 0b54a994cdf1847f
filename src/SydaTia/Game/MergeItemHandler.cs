using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// Buys a piece of one level onto the board.
    /// </summary>
    public class MergeItemHandler
    {
        private int m_Level;

        public MergeItemHandler(int level)
        {
            m_Level = level;
        }

        /// <summary>
        /// The main buy button: the caller has already taken the gas.
        /// </summary>
        public void ClickButton()
        {
            TSingleton<MergeMgr>.S.GenNewItem(m_Level);
        }

        /// <summary>
        /// The shop: needs the gas and a free slot, then pays and puts the piece on the board.
        /// </summary>
        public void ProcessGasClickAction()
        {
            if (!PlayerInfoMgr.CanBuybyGas(m_Level))
            {
                TSingleton<FloatMessage>.S.ShowMsg("铜钱不足");
                return;
            }
            if (TSingleton<MergeMgr>.S.isFull)
            {
                TSingleton<FloatMessage>.S.ShowMsg("栏位已满,请合成或回收武器");
                return;
            }
            PlayerInfoMgr.AddGas(-PlayerInfoMgr.GetBuyGasPrice(m_Level));
            TSingleton<MergeMgr>.S.GenNewItem(m_Level);
        }
    }
}
