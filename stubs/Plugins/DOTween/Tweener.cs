// Stand-in of DOTween's Tweener: one value driven from its start to its end with an ease.
using System;
using DG.Tweening.Core.Easing;

namespace DG.Tweening
{
    /// <summary>
    /// Lacks DOTween's ChangeStartValue and ChangeEndValue, while its default ease, OutQuad, is
    /// DOTween's default.
    /// </summary>
    public class Tweener : Tween
    {
        internal float m_Duration;
        internal Ease m_Ease = Ease.OutQuad;
        internal Action m_Capture;
        internal Action<float> m_Apply;
        internal Action m_Increment;

        internal Tweener()
        {
        }

        internal override float loopDuration => m_Duration;

        internal override void OnStartup()
        {
            if (m_Capture != null)
            {
                m_Capture();
            }
        }

        internal override void Render(float pos, int loop)
        {
            float p = m_Duration > 0f ? pos / m_Duration : 1f;
            if (m_LoopType == LoopType.Yoyo && loop % 2 == 1)
            {
                p = 1f - p;
            }
            if (m_Apply != null)
            {
                m_Apply(EaseManager.Evaluate(m_Ease, p));
            }
        }

        internal override void OnLoopEnd()
        {
            if (m_LoopType == LoopType.Incremental && m_Increment != null)
            {
                m_Increment();
            }
        }

        internal override void Rewind()
        {
            if (m_Started)
            {
                m_CompletedLoops = 0;
                m_Complete = false;
                Render(0f, 0);
            }
        }
    }
}
