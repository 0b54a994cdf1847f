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
        /// <summary>
        /// Set in OnUIInit, so it refers to the panel initialised most recently.
        /// </summary>
        public static WorldUIPanel S;

        [SerializeField] WorldUI_PopGas m_Gas;
        [SerializeField] WorldUI_PopCoin m_Coin;

        protected override void OnUIInit()
        {
            S = this;
            // Pool names must match the strings used in the Allocate calls below.
            TMonoSingleton<GameObjectPoolMgr>.S.AddPool("PopGas", m_Gas.gameObject,-1,5);
            TMonoSingleton<GameObjectPoolMgr>.S.AddPool("PopCoin", m_Coin.gameObject,-1,3);
        }

        protected override void OnOpen()
        {
        }

        // 弹出燃料
        public WorldUI_PopGas AllocateGas(Transform target, string str)
        {
            var _t = TMonoSingleton<GameObjectPoolMgr>.S.Allocate("PopGas");
            // Parenting to target first makes the (-10, 100) offset relative to target.
            _t.transform.SetParent(target);
            _t.transform.localScale = Vector3.zero;
            _t.transform.localEulerAngles = Vector3.zero;
            _t.transform.localPosition = new Vector3(-10, 100, 0);
            var _panel = _t.GetComponent<WorldUI_PopGas>();
            _panel.Show(str);
            // SetParent keeps the world position, so the pop-up stays above target but no longer
            // follows it; target must have a parent.
            _t.transform.SetParent(target.parent.transform);
            return _panel;
        }

        public void HideGas(WorldUI_PopGas handler)
        {
            handler.Hide();
        }

        public WorldUI_PopCoin  AllocateCoin(Vector3 localPos,int count)
        {
            var _t = TMonoSingleton<GameObjectPoolMgr>.S.Allocate("PopCoin");
            // Coins share the template's parent, so localPos is in that parent's space.
            _t.transform.parent = m_Coin.transform.parent;
            _t.transform.localScale = Vector3.zero;
            _t.transform.localEulerAngles = Vector3.zero;
            _t.transform.localPosition = localPos;
            var _panel = _t.GetComponent<WorldUI_PopCoin>();
            // The displayed and submitted reward is GetDailyDrop's result, not count itself.
            _panel.Show(TSingleton<RewardStepControl>.S.GetDailyDrop(count));
            return _panel;
        }

        public void HideCoin(WorldUI_PopCoin handler)
        {
            handler.Hide();
        }
    }
}
