/*
 * Reward popup shown after a bag tap when an ad is ready. It pulses the prize image in an endless
 * DOTween loop, shows one randomly chosen close button out of m_BtCloses, counts down a
 * five-second title, and shows a mix view ad at the top, offset by the ad view's anchored y. Any
 * close button hides the ad, closes the panel and calls OnClose on every close button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Ixberex;
using UnityEngine.EventSystems;
using TaurusXAdSdk.Api;

namespace SydaTia.Game
{
    public class WheelActivityPlayRewardPanel : AbstractAnimPanel
    {
        [SerializeField]
        private Text m_TxtTitle;

        [SerializeField]
        private Image m_ImgGet;

        [SerializeField]
        private TimeClose[] m_BtCloses;

        [SerializeField]
        private AdMixViewView m_ADView;


        /// <summary>
        /// Seconds shown in the countdown; reset to 5 on each open.
        /// </summary>
        private int sec = 5;
        protected override void OnUIInit()
        {
            for (int i = 0; i < m_BtCloses.Length; i++)
            {
                m_BtCloses[i].Btn.onClick.AddListener(OnClickClose);
            }

            // Scales up to 1.3 over 0.2 s and back over 0.2 s, repeating forever through
            // SetLoops(-1); built once, at init.
            DOTween.Sequence().Append(m_ImgGet.transform.DOScale(Vector3.one * 1.3f, 0.2f)).Append(m_ImgGet.transform.DOScale(Vector3.one, 0.2f)).SetLoops(-1);
            m_ADView.BindAdInterface("ActPlayMixView");
        }
        protected override void OnOpen()
        {
            sec = 5;
            // Only the button at index is activated, but OnOpen is called on every button.
            int index = RandomHelper.Range(0, m_BtCloses.Length);
            for (int i = 0; i < m_BtCloses.Length; i++)
            {
                m_BtCloses[i].gameObject.SetActive(index == i);
                m_BtCloses[i].OnOpen();
            }
            StartCoroutine(StartAnim());
            // The ad is offset from the top by the absolute anchored y, so an anchored y of -120
            // gives a top of 120.
            int top = Mathf.Abs((int)m_ADView.GetComponent<RectTransform>().anchoredPosition.y);
            m_ADView.ShowAd(0, top, AdPosition.Top);
        }
        private void OnClickClose()
        {
            m_ADView.HideAd();
            CloseSelfPanel();
            for (int i = 0; i < m_BtCloses.Length; i++)
            {
                m_BtCloses[i].OnClose();
            }
        }
        /// <summary>
        /// Writes 5, 4, 3, 2, 1 one second apart, then the final "claim now" title after the fifth
        /// wait.
        /// </summary>
        private IEnumerator StartAnim()
        {
            for (int i = 0; i < 5; i++)
            {
                m_TxtTitle.text = string.Format("限时 <color=#FFF453><size=70>{0}</size></color> 秒领取", sec);
                sec--;
                yield return new WaitForSeconds(1f);
            }
            m_TxtTitle.text = "立即领取";
        }
        public override BackKeyCodeResult OnBackKeyDown()
        {
            return BackKeyCodeResult.PROCESS_AND_BLOCK;
        }
    }
}
