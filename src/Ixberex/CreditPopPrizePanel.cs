/*
 * Prize pop-up that scales in an image, lays out coin items with staged reward amounts and random
 * positions, then scales the image out again. The panel closes when the get-prop-closed event
 * arrives, and a mix-view ad click is forwarded to one coin's click handler.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Ixberex
{
    public class CreditPopPrizePanel : AbstractPanel
    {
        [SerializeField] private Image m_ImgShow;
        [SerializeField] private CreditPopPrizeItemBase[] m_Coins;

        private int m_PopCount = 5;

        protected override void OnUIInit()
        {
            
        }

        protected override void OnPanelOpen(params object[] args)
        {
            RegisterEvent(SDKEventID.OnMixViewViewClicked, OnMixViewViewClicked);
            RegisterEvent<CreditEventID>(CreditEventID.OnCreditGetPropClosed, OnGetPropClosed);
            // Killing pending tweens first keeps a reopen from racing a previous scale-out.
            m_ImgShow.transform.DOKill();
            m_ImgShow.transform.localScale = Vector3.zero;
            m_ImgShow.transform.DOScale(Vector3.one, 0.2f).OnComplete(() => {
            for (int i = 0; i < m_Coins.Length; i++)
            {
                // Every coin but the last gets a random base amount that is a multiple of 10 and a
                // random height at its own x; the last gets a fixed base of 150 near the bottom
                // with a random x.
                if (i < m_Coins.Length-1)
                {
                    int amount = RandomHelper.Range(1, 4) * 10;
                    m_Coins[i].Show(CreditUtils.GetStagedRewardAmount(amount));
                    m_Coins[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(m_Coins[i].rectTransform().anchoredPosition.x, RandomHelper.Range(-500f, -50f));
                }
                
                else
                {
                    m_Coins[i].Show(CreditUtils.GetStagedRewardAmount(150));
                    m_Coins[i].rectTransform().anchoredPosition = new Vector3(RandomHelper.Range(-200f,200f),-680f);
                }
            }

            m_ImgShow.transform.DOScale(Vector3.zero, 0.2f).SetDelay(2.3f);
            });
        }
        
        protected override void OnClose()
        {
            base.OnClose();
            for (int i = 0; i < m_Coins.Length; i++)
            {
                m_Coins[i].Hide();
            }
        }

        private void OnMixViewViewClicked(int key, params object[] args)
        {
            // With m_PopCount at 5 this targets index 4, so at least five coins are needed.
            m_Coins[m_PopCount - 1].OnClickCoin();
        }

        private void OnGetPropClosed(int key, params object[] args)
        {
            CloseSelfPanel();
        }

        // 分辨率适配
        private float AppropDifferScreenY(float y)
        {
            // On screens taller than 2:1, the panel root's top offset is subtracted first. The
            // value is then scaled by screen width over the reference width and truncated; for
            // example, -680 on a 1080-wide screen against a 720 reference gives -1020.
            if (Screen.height * 1.0f /Screen.width > 2.0f)
            {
                RectTransform panelTrans = UIMgr.S.uiRoot.panelRoot.GetComponent<RectTransform>();
                y -= (int)panelTrans.offsetMax.y;
            }
            CanvasScaler scaler = UIMgr.S.uiRoot.rootCanvas.GetComponent<CanvasScaler>();
            float scale = Screen.width * 1.0f / scaler.referenceResolution.x;
            return (int)(y * scale);
        }
    }
}
