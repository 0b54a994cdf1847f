// Stand-in of DOTween's Sequence: tweens and callbacks placed on one timeline and played as one tween.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;

namespace DG.Tweening
{
    /// <summary>
    /// Places items on one timeline that plays only forward, with no backward play, and the items
    /// leave the manager's list so only the sequence drives them; an ease set on it is ignored,
    /// unlike DOTween, which eases the whole timeline.
    /// </summary>
    public sealed class Sequence : Tween
    {
        internal readonly List<Tween> m_Items = new List<Tween>();
        internal float m_LastStart;
        float m_IntervalEnd;
        float m_Prev = -1f;

        internal Sequence()
        {
        }

        internal override float loopDuration
        {
            get
            {
                float d = m_IntervalEnd;
                foreach (Tween t in m_Items)
                {
                    d = Math.Max(d, t.m_SeqStart + t.fullDuration);
                }
                return d;
            }
        }

        internal void Add(float at, Tween t)
        {
            TweenManager.Remove(t);
            t.m_Owner = this;
            t.m_SeqStart = at;
            m_Items.Add(t);
        }

        internal void AddInterval(float interval)
        {
            m_IntervalEnd = loopDuration + interval;
        }

        internal override bool IsTargetGone()
        {
            foreach (Tween t in m_Items)
            {
                if (t.IsTargetGone())
                {
                    return true;
                }
            }
            return base.IsTargetGone();
        }

        internal override void OnStartup()
        {
        }

        // Plays forward every item whose span meets the time passed since the last render.
        internal override void Render(float pos, int loop)
        {
            foreach (Tween t in m_Items.ToArray())
            {
                float end = t.m_SeqStart + t.fullDuration;
                if (t.m_SeqStart <= pos && end > m_Prev)
                {
                    t.Goto(Math.Min(pos, end) - t.m_SeqStart);
                }
            }
            m_Prev = pos;
        }

        internal override void OnLoopEnd()
        {
            Render(loopDuration, m_CompletedLoops);
            RewindItems();
        }

        internal override void Rewind()
        {
            if (m_Started)
            {
                m_CompletedLoops = 0;
                m_Complete = false;
                RewindItems();
            }
        }

        void RewindItems()
        {
            for (int i = m_Items.Count - 1; i >= 0; i--)
            {
                m_Items[i].Rewind();
            }
            m_Prev = -1f;
        }
    }
}
