/*
 * Shows a coin pop-up that can be tapped. Show stores the reward, grows the coin from zero with an
 * overshoot, then bobs it 10 units up and down forever. The first tap sends an analytics event,
 * submits the reward as the daily drop-coin mission, reports the coin to DropCoinMgr and recycles
 * it. m_Clicked blocks repeat taps until the next Show.
 */
using UnityEngine;
using Ixberex;
using UnityEngine.UI;
using SydaTia.Game;
using DG.Tweening;

namespace SydaTia.Game
{
    public class WorldUI_PopCoin : WorldUIBindPos
    {
        [SerializeField] Button m_BtnCoin;
        [SerializeField] Text m_TxtGas;

        bool m_Clicked;
        int m_Reward;

        void Awake()
        {
            transform.localScale = Vector3.zero;
        }

        void OnEnable()
        {
            // The listener is added on enable and removed on disable, so a pooled coin never
            // carries two listeners.
            m_BtnCoin.onClick.AddListener(OnClickCoin);
        }

        void OnDisable()
        {
            m_BtnCoin.onClick.RemoveAllListeners();
        }

        public void Show(int count)
        {
            m_Reward = count;
            m_Clicked = false;
            m_TxtGas.text = string.Format("+{0}",count);
            transform.localScale = Vector3.zero;
            m_TxtGas.DOKill(false);
            transform.DOKill(false);
            m_TxtGas.DOFade(1f, 0.05f);

            transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack)
                .OnComplete(() =>
                {
                    // The bob is relative to the position where the scale-up ended, and the yoyo
                    // loop moves up and back.
                    transform.DOLocalMove(transform.localPosition + Vector3.up * 10, 1f).SetLoops(-1, LoopType.Yoyo);
                }); 
        }

        public void Hide()
        {
            // Killing the endless bob first stops it from moving the object while it sits in the
            // pool.
            transform.DOKill(false);
            TMonoSingleton<GameObjectPoolMgr>.S.Recycle(gameObject);
        }

        void OnClickCoin()
        {
            if (m_Clicked)
            {
                return;
            }
            m_Clicked = true;
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("fortune_value_click", "");
       
            TSingleton<CreditServerMgr>.S.MissionSubmit("daily_dropcoin", m_Reward, 0, 1);
            TSingleton<DropCoinMgr>.S.AddDropGetCount(this);
            Hide();
        }
    }

}
