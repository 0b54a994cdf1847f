/*
 * Picks a wheel entry index at random, weighted by each row's weight in TDCreditWheelTable.
 */
using UnityEngine;
using System.Collections.Generic;
using SydaTia.Game;
using Ixberex;

namespace Ixberex
{
    public class CreditWheelMgr : TSingleton<CreditWheelMgr>
    {

        List<int> m_LstWeights;

        public void Init()
        {

        }

        public int GetRandomTarId()
        {
            // Running totals are built once: weights 5,3,2 give 5,8,10, and a draw of 6 returns
            // index 1. The table needs at least one row for the Count - 1 lookup.
            if (m_LstWeights == null)
            {
                int weightSum = 0;
                m_LstWeights = new List<int>();
                for (int i = 0; i < TDCreditWheelTable.count; i++)
                {
                    weightSum += TDCreditWheelTable.dataList[i].weight;
                    m_LstWeights.Add(weightSum);
                }
            }
            int draw = RandomHelper.Range(0, m_LstWeights[m_LstWeights.Count - 1]);
            for (int i = 0; i < m_LstWeights.Count; i++)
            {
                if (draw < m_LstWeights[i])
                {
                    return i;
                }
            }
            return 0;
        }
    }
}
