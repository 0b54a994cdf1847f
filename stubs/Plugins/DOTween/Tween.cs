// Stand-in of DOTween's Tween: the timeline shared by tweeners and sequences (delay, loops, callbacks) on the frame loop.
using DG.Tweening.Core;

namespace DG.Tweening
{
    /// <summary>
    /// Holds only the timeline state this stub needs, with none of the pause, play, restart or time
    /// scale that DOTween's Tween has.
    /// </summary>
    public abstract class Tween
    {
        internal object m_Target;
        internal float m_Delay;
        internal int m_Loops = 1;
        internal LoopType m_LoopType = LoopType.Restart;
        internal bool m_Unscaled;
        internal TweenCallback m_OnComplete;
        internal TweenCallback m_OnUpdate;
        internal TweenCallback m_OnKill;
        internal Sequence m_Owner;
        internal float m_SeqStart;
        internal bool m_Active = true;
        internal float m_Time;
        internal bool m_Started;
        internal bool m_Complete;
        internal int m_CompletedLoops;

        internal abstract float loopDuration { get; }
        internal abstract void OnStartup();
        internal abstract void Render(float pos, int loop);
        internal abstract void OnLoopEnd();
        internal abstract void Rewind();

        // Inside a sequence an endless tween plays once, so the sequence has an end.
        internal int loops => m_Owner != null && m_Loops < 0 ? 1 : m_Loops;
        internal float fullDuration => m_Delay + loopDuration * loops;

        internal virtual bool IsTargetGone()
        {
            return m_Target is UnityEngine.Object o && o == null;
        }

        internal void Step(float dt)
        {
            m_Time += dt;
            Goto(m_Time);
        }

        // Renders the state at time (delay included) since the tween was first played.
        internal void Goto(float time)
        {
            if (time < m_Delay)
            {
                return;
            }
            if (!m_Started)
            {
                m_Started = true;
                OnStartup();
            }
            float d = loopDuration;
            float local = time - m_Delay;
            int loop = d > 0f ? (int)(local / d) : 0;
            float pos = local - loop * d;
            bool finished = loops >= 0 && (loop >= loops || d <= 0f);
            if (finished)
            {
                loop = loops - 1;
                pos = d;
            }
            while (m_CompletedLoops < loop)
            {
                OnLoopEnd();
                m_CompletedLoops++;
            }
            Render(pos, loop);
            if (m_OnUpdate != null)
            {
                m_OnUpdate();
            }
            if (finished && !m_Complete)
            {
                m_Complete = true;
                if (m_OnComplete != null)
                {
                    m_OnComplete();
                }
            }
        }

        internal void DoKill(bool complete)
        {
            if (!m_Active || m_Owner != null)
            {
                return;
            }
            if (complete && !m_Complete && m_Loops >= 0)
            {
                Goto(fullDuration);
            }
            m_Active = false;
            TweenManager.Remove(this);
            if (m_OnKill != null)
            {
                m_OnKill();
            }
        }
    }
}
