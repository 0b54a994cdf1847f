/*
 * Grants offline earnings. Opening with elapsed seconds as the first argument sets the reward to
 * the current profit times those seconds, halved, with the seconds capped at six hours. The close
 * button grants it once. Confirm plays a rewarded ad whose callback grants it twice. Both paths
 * then start the hide animation, and the panel closes itself when that animation completes.
 */
using DG.Tweening;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class OfflinePanel : AbstractAnimPanel
    {
        [SerializeField] private Text m_TxtReward;
        [SerializeField] private Button m_BtnClose;
        [SerializeField] private Button m_BtnConfirm;
        [SerializeField] private Text m_TxtCount;
        private BigInteger m_Reward;

		protected override void OnUIInit()
        {
            base.OnUIInit();
            m_BtnClose.onClick.AddListener(OnClickClose);
            m_BtnConfirm.onClick.AddListener(OnClickConfirm);
            m_TxtCount.gameObject.SetActive(false);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            OpenDependPanel<EngineUI>(EngineUI.MaskPanel);
            if(args!=null&&args.Length>0)
            {
                // args[0] is parsed from its ToString text, so any value whose text is an integer
                // works and anything else throws.
                var seconds = long.Parse(args[0].ToString());
                // Caps the time at 21600 seconds, so a longer absence earns no more than six
                // hours.
                if(seconds>60*60*6)
                {
                    seconds = 60 * 60 * 6;//6小时上限
                }
                // Profit is recalculated first so curProfit is current before it is read.
                TSingleton<MergeMgr>.S.CalcCurProfit();
                // Multiplies before dividing. For example, a profit of 10 over 3600 seconds gives
                // 36000 / 2 = 18000.
                m_Reward = TSingleton<MergeMgr>.S.curProfit * seconds / 2;
                m_TxtReward.text = string.Format("+{0}铜钱",BigIntToShortHelper.BigToShortString(m_Reward));
            }
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            // The panel closes only after the hide animation started by GetReward finishes.
            CloseSelfPanel();
        }

        protected override void OnClose()
        {
            base.OnClose();
        }

        private void GetReward(int rate=1)
        {
            PlayerInfoMgr.AddGas(m_Reward* rate);
            HideSelfWithAnim();
		}

        private void OnClickConfirm()
        {
            // The reward is granted at double rate only from the ad's callback. If the callback
            // never fires, nothing is granted and the panel stays open.
            GameExtensions.PlayAd("OfflineReward",click=> GetReward(2),"Reward0");
        }

        private void OnClickClose()
        {
            GetReward(1);
        }
    }

}
