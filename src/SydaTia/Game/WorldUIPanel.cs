/*
 * Hosts the pop-up world UI. On init it publishes itself through the static S and registers two
 * object pools, each cloned from a template child. It then hands out pooled fuel and coin pop-ups.
 * Each Hide method forwards to the pop-up, which recycles itself.
 */
using UnityEngine;
using SydaTia.Game;
using DG.Tweening;
using Ixberex;

namespace SydaTia.Game
{
    public class BasicHandler
    {
        
    }

    public class WorldUIPanel : AbstractPanel
    {
        public static WorldUIPanel S;

        [SerializeField] WorldUI_PopGas m_Gas;
        [SerializeField] WorldUI_PopCoin m_Coin;

        protected override void OnUIInit()
        {
            S = this;
            // These pool keys must match the strings passed to Allocate exactly.
            TMonoSingleton<GameObjectPoolMgr>.S.AddPool("PopGas", m_Gas.gameObject,-1,5);
            TMonoSingleton<GameObjectPoolMgr>.S.AddPool("PopCoin", m_Coin.gameObject,-1,3);
        }

        protected override void OnOpen()
        {
        }

        // 弹出燃料
        public WorldUI_PopGas AllocateGas(Transform target, string str)
        {
            var popObj = TMonoSingleton<GameObjectPoolMgr>.S.Allocate("PopGas");
            // The pop-up is parented to the target first, so the local offset (-10, 100, 0) is
            // measured in the target's frame.
            popObj.transform.SetParent(target);
            popObj.transform.localScale = Vector3.zero;
            popObj.transform.localEulerAngles = Vector3.zero;
            popObj.transform.localPosition = new Vector3(-10, 100, 0);
            var popGas = popObj.GetComponent<WorldUI_PopGas>();
            popGas.Show(str);
            // SetParent keeps the world position by default, so the pop-up stays where it was
            // placed but no longer follows the target.
            popObj.transform.SetParent(target.parent.transform);
            return popGas;
        }

        public void HideGas(WorldUI_PopGas handler)
        {
            handler.Hide();
        }

        public WorldUI_PopCoin  AllocateCoin(Vector3 localPos,int count)
        {
            var popObj = TMonoSingleton<GameObjectPoolMgr>.S.Allocate("PopCoin");
            // The coin is placed beside the template, so localPos is read in the template parent's
            // space.
            popObj.transform.parent = m_Coin.transform.parent;
            popObj.transform.localScale = Vector3.zero;
            popObj.transform.localEulerAngles = Vector3.zero;
            popObj.transform.localPosition = localPos;
            var popCoin = popObj.GetComponent<WorldUI_PopCoin>();
            // The amount shown and later submitted comes from GetDailyDrop(count), not from count
            // itself.
            popCoin.Show(TSingleton<RewardStepControl>.S.GetDailyDrop(count));
            return popCoin;
        }

        public void HideCoin(WorldUI_PopCoin handler)
        {
            handler.Hide();
        }
    }
}
