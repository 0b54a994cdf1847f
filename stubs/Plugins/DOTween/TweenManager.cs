// Stand-in of DOTween's tween manager: plays every live tween once a frame on the engine's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    /// <summary>
    /// Plays live tweens on Engine.onFrame and kills each top-level tween in the frame it
    /// completes, where DOTween lets SetAutoKill(false) keep a finished tween; a tween whose target
    /// object is destroyed, or that throws, is dropped.
    /// </summary>
    internal static class TweenManager
    {
        static readonly List<Tween> s_Active = new List<Tween>();
        internal static readonly System.Random s_Random = new System.Random();

        static TweenManager()
        {
            Engine.onFrame += Update;
        }

        internal static TT Register<TT>(TT t, object target, float duration, Action capture, Action<float> apply, Action increment) where TT : Tweener
        {
            t.m_Target = target;
            t.m_Duration = duration;
            t.m_Capture = capture;
            t.m_Apply = apply;
            t.m_Increment = increment;
            s_Active.Add(t);
            return t;
        }

        // A tween from the value read at its start to end; Incremental loops move both ends on by one change.
        internal static TT Value<TT, T>(TT t, object target, float duration, Func<T> get, Action<T> set, T end, Func<T, T, float, T> lerp) where TT : Tweener
        {
            T from = default(T);
            T to = end;
            return Register(t, target, duration, () => from = get(), e => set(lerp(from, to, e)), () =>
            {
                T next = lerp(from, to, 2f);
                from = to;
                to = next;
            });
        }

        internal static Sequence NewSequence()
        {
            Sequence s = new Sequence();
            s_Active.Add(s);
            return s;
        }

        internal static void Remove(Tween t)
        {
            s_Active.Remove(t);
        }

        internal static int KillTarget(object target, bool complete)
        {
            int n = 0;
            foreach (Tween t in s_Active.ToArray())
            {
                if (t.m_Active && ReferenceEquals(t.m_Target, target))
                {
                    t.DoKill(complete);
                    n++;
                }
            }
            return n;
        }

        internal static float LerpFloat(float a, float b, float e) => a + (b - a) * e;
        internal static Vector3 LerpVector3(Vector3 a, Vector3 b, float e) => a + (b - a) * e;
        internal static Color LerpColor(Color a, Color b, float e) => a + (b - a) * e;

        static void Update()
        {
            foreach (Tween t in s_Active.ToArray())
            {
                if (!t.m_Active)
                {
                    continue;
                }
                try
                {
                    if (t.IsTargetGone())
                    {
                        t.m_Active = false;
                        s_Active.Remove(t);
                        continue;
                    }
                    t.Step(t.m_Unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
                    if (t.m_Complete)
                    {
                        t.DoKill(false);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogWarning("DOTween: a tween was killed after an error: " + e);
                    t.m_Active = false;
                    s_Active.Remove(t);
                }
            }
        }
    }
}
