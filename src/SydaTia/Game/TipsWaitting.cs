/*
 * Shows a pooled waiting spinner. Init sets the background, then spins the parent one full turn
 * every 2 s without end. It also starts a staggered 1.3 s turn of each child and hands SetChildRot
 * to the Timer with 2.4 and -1. RecycleSelf cancels that timer and kills every tween before the
 * object returns to the pool. m_Timer holds the timer id, and -1 means none is active.
 */
using UnityEngine;
using Ixberex;
using DG.Tweening;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class TipsWaitting : TipsBase
    {
        [SerializeField] Transform m_TrsParent;
        [SerializeField] Transform[] m_ArrChildTrs;
       [SerializeField] Image m_Bg;

        int m_Timer = -1;
 
        protected override void Awake()
        {
            base.Awake();
        }
        public override void Init(TipsMsgPanel TipsMsgPanel, params object[] args)
        {
            base.Init(TipsMsgPanel, args);

            // One argument gives a black background at alpha 0.4; two or more make it fully
            // transparent.
            m_Bg.color = new Color(0f, 0f, 0f, args.Length > 1 ? 0f : 0.4f);

            // Clearing the old timer and tweens first keeps a reused spinner from running two
            // loops at once.
            CancleTimer();
            DOKillChildTrs(); //保险设一遍杀掉tween,防止动画未播完退到后台不显示了，回来再备份显示这个对象.
            m_TrsParent.DOKill(false);
            m_TrsParent.DOLocalRotate(new Vector3(0, 0, 360), 2f, RotateMode.LocalAxisAdd).SetLoops(-1);

            SetChildRot(0);
            // The returned id is kept so CancleTimer can stop it. The direct call above starts the
            // first wave without waiting for the timer.
            m_Timer = TMonoSingleton<Timer>.S.Post2Scale(SetChildRot, 2.4f, -1);
        }

        void DOKillChildTrs()
        {
            for (int i = 0; i < m_ArrChildTrs.Length; i++)
            {
                m_ArrChildTrs[i].DOKill(false);
            }
        }

        void CancleTimer()
        {
            if(m_Timer != -1)
            {
                 Timer.S.Cancel(m_Timer);
                 m_Timer = -1;
            }
           
        }


        void SetChildRot(int count)
        {
            float mDelay = 0f;
            DOKillChildTrs();
            
            for (int i = 0; i < m_ArrChildTrs.Length; i++)
            {
                m_ArrChildTrs[i].DOLocalRotate(new Vector3(0, 0, 360), 1.3f, RotateMode.FastBeyond360).SetEase(Ease.InOutQuad).SetDelay(mDelay);
                // Each child starts 0.1 s after the one before. With four children the last starts
                // at 0.3 s and ends at 1.6 s.
                mDelay += 0.1f;
            }
        }

        public override void RecycleSelf()
        {
            CancleTimer();
            DOKillChildTrs();
            m_TrsParent.DOKill(false);
            base.RecycleSelf();
        }
    }

}
