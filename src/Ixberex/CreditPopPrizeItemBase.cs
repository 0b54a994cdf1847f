/*
 * Animates a floating coin popup that grants its shown reward once per display. Show sets the
 * amount, scales the popup in and then bobs it without end; a click submits the reward through
 * CreditServerMgr and hides it, and Hide shrinks it back to zero scale.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{

    public class CreditPopPrizeItemBase : WorldUIBindPos
    {
        [SerializeField]
        private Button m_BtnCoin;
        [SerializeField]
        private Text m_TxtGas;

        private bool m_Clicked;
        private int m_Reward;

        private bool m_IsShowing;

        private void Awake()
        {
            // Starts at zero scale so nothing shows before the first Show.
            transform.localScale = Vector3.zero;
        }

        private void OnEnable()
        {
            m_BtnCoin.onClick.AddListener(OnClickCoin);
        }

        private void OnDisable()
        {
            m_BtnCoin.onClick.RemoveAllListeners();
        }

        public void Show(int count)
        {
            m_IsShowing = true;
            m_Reward = count;
            m_Clicked = false;
            m_TxtGas.text = string.Format("+{0}", count);
            transform.localScale = Vector3.zero;
            m_TxtGas.DOKill();
            // Killing earlier tweens first stops a previous bob or hide from fighting the new
            // scale-in.
            transform.DOKill();
            m_TxtGas.DOFade(1f, 0.05f);
            transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                // Bobs 10 units up and back each second with no end until Hide kills it.
                transform.DOLocalMove(transform.localPosition + Vector3.up * 10f, 1f).SetLoops(-1, LoopType.Yoyo);
            });
        }

        public void Hide()
        {
            if (!m_IsShowing)
            {
                return;
            }
            m_IsShowing = false;
            transform.DOKill();
            transform.DOScale(Vector3.zero, 0.1f);
        }


        public void OnClickCoin()
        {
            // m_Clicked blocks a second submit until the next Show resets it.
            if (m_Clicked)
            {
                return;
            }
            m_Clicked = true;
            TSingleton<CreditServerMgr>.S.MissionSubmit("daily_popcoin", m_Reward, 0, 1);
            Hide();
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("PopPrizeClick", gameObject.name);
        }
    }
}
