/*
 * Spawns tappable coins on the world UI from a timer, and stops once the saved daily pickup count
 * reaches the DAILY_DROP_COUNT limit. Init starts the timer and stops at once if saved data
 * already hit the limit. Each pickup reports through AddDropGetCount, which records it and checks
 * the cap again. OnDropMax cancels the timer and hides any coins still listed.
 */
using System.Collections.Generic;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// 金币掉落管理类
    /// </summary>
    public class DropCoinMgr : TSingleton<DropCoinMgr>
    {
        /// <summary>
        /// Timer id from Post2Scale, kept so OnDropMax can cancel it; -1 means no timer is held.
        /// </summary>
        private int m_DropTimer = -1;
        private List<WorldUI_PopCoin> m_Coins = new List<WorldUI_PopCoin>();
        private int m_DropMaxCount;

        public void Init()
        {
            //初始化掉落的内容
            m_DropTimer = TMonoSingleton<Timer>.S.Post2Scale(OnDropCoin, TDCreditConstTable.GetKeyInt("DAILY_DROP_DELAY"), -1);
            m_DropMaxCount = TDCreditConstTable.GetKeyInt("DAILY_DROP_COUNT");
            // The check runs after the timer starts, so a player already at the cap sees no coin:
            // with a limit of 10 and a saved count of 10, the timer is cancelled at once.
            if (DataClassHandler<CreditLocalData>.data.dropBonusCount >= m_DropMaxCount)
            {
                OnDropMax(0);
            }
        }

        private void OnDropCoin(int count)
        {
            // Position is drawn from the ranges (-266, 266) for x and (270, 300) for y, and the
            // third argument from (5, 20).
            m_Coins.Add(WorldUIPanel.S.AllocateCoin(new Vector3(RandomHelper.Range(-266, 266), RandomHelper.Range(270, 300), 0), RandomHelper.Range(5, 20)));
        }

        public void AddDropGetCount(WorldUI_PopCoin coin)
        {
            DataClassHandler<CreditLocalData>.data.DoDropBonus();

            // A collected coin leaves the list so a later OnDropMax does not hide it again.
            if (m_Coins.Contains(coin))
            {
                m_Coins.Remove(coin);
            }

            if (DataClassHandler<CreditLocalData>.data.dropBonusCount >= m_DropMaxCount)
            {
                OnDropMax(0);
            }
        }

        private void OnDropMax(int key, params object[] args)
        {
            if (m_DropTimer > 0)
            {
                TMonoSingleton<Timer>.S.Cancel(m_DropTimer);
                m_DropTimer = -1;
            }

            for (int i = 0; i < m_Coins.Count; i++)
            {
                if (m_Coins[i] != null)
                {
                    m_Coins[i].Hide();
                }
            }
            m_Coins.Clear();
        }
    }
}
