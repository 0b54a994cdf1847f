/*
 * Shows a pooled text tip near the bottom. Init shows the second argument as text, and HandleMove
 * resets colour and position. It then slides the child up 200 units in 0.3 s and, after one
 * second, fades the text and background over 0.5 s. When the background fade completes it calls
 * RecycleSelf. m_IsInit keeps base Awake to one run when a pooled tip is reused.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace SydaTia.Game
{
    public class TipsTxtBottom : TipsBase
    {
        [SerializeField] Text m_TxtSum;
        [SerializeField] Image m_ImgBg;
        [SerializeField] Transform m_TrsChild;

        float OriginChildY;

        bool m_IsInit = false;

        protected override void Awake()
        {
            if (!m_IsInit)
            {
                m_IsInit = true; //这里使用这个m_IsInit是因为这个txt的awake和RecycleSelf进对象池会被调用,而DoOpen时会Show,不使用后面会重复调用。
                base.Awake();
            }
        }
         
        public override void Trick()
        {
        }

        public override void Init(TipsMsgPanel TipsMsgPanel, params object[] parm)
        {
            if (!m_IsInit)
            {
                Awake();
            }
            base.Init(TipsMsgPanel, parm);

            // Rect.y is the rect's lower edge relative to its pivot and is used as the child's
            // starting Y.
            OriginChildY = m_TipsMsgPanel.transform.rectTransform().rect.y;

            // parm needs at least two entries, or this indexing throws.
            m_TxtSum.text = parm[1].ToString();

            HandleMove();
        }

        void HandleMove()
        {
           m_ImgBg.color = Color.white;
           m_TxtSum.color = new Color(m_TxtSum.color.r, m_TxtSum.color.g, m_TxtSum.color.b, 1f);
           m_TrsChild.rectTransform().localPosition = new Vector3(0, OriginChildY, 0);
           // Killing earlier tweens first stops a reused tip from fading or recycling on its
           // previous schedule.
           m_ImgBg.DOKill(false);
           m_TrsChild.DOKill(false);
           m_TxtSum.DOKill(false);

           m_TrsChild.DOLocalMoveY(OriginChildY + 200, 0.3f);
           m_TxtSum.DOColor(new Color(m_TxtSum.color.r, m_TxtSum.color.g, m_TxtSum.color.b, 0.15f), 0.5f).SetDelay(1f);
           m_ImgBg.DOFade(0f, 0.5f).SetDelay(1f).OnComplete(() =>
            {
                 RecycleSelf();;
            });

            
        }
    }

}
