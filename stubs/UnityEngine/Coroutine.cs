// Stand-in of the Unity engine's coroutine scheduler: Coroutine handles and the per-frame resume rules.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Seconds, EndOfFrame, Routine, Operation }

        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Root;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal string m_Invoke;
        internal bool m_Done;
        internal Wait m_Wait;
        internal object m_WaitFor;
        internal double m_Until;
        internal int m_Frame, m_Stamp;

        internal Coroutine() { }
    }

    internal static class CoroutineRunner
    {
        static readonly List<Coroutine> s_All = new List<Coroutine>();
        static int s_Stamp;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { m_Owner = owner, m_Root = routine };
            c.m_Stack.Push(routine);
            s_All.Add(c);
            Advance(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in s_All)
            {
                if (c.m_Owner == (object)owner && !c.m_Done && match(c)) c.m_Done = true;
            }
            s_All.RemoveAll(c => c.m_Done);
        }

        internal static bool Any(MonoBehaviour owner, Predicate<Coroutine> match) => s_All.Exists(c => c.m_Owner == (object)owner && !c.m_Done && match(c));

        internal static void RunPhase(bool endOfFrame)
        {
            s_Stamp++;
            foreach (Coroutine c in s_All.ToArray())
            {
                if (c.m_Done) continue;
                if (!c.m_Owner.m_GameObject.inScene || c.m_Owner.m_Destroyed)
                {
                    c.m_Done = true;
                    continue;
                }
                if (Ready(c, endOfFrame)) Advance(c);
            }
            s_All.RemoveAll(c => c.m_Done);
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            if (c.m_Wait == Coroutine.Wait.EndOfFrame) return endOfFrame && c.m_Stamp < s_Stamp;
            if (endOfFrame) return false;
            switch (c.m_Wait)
            {
                case Coroutine.Wait.Seconds: return Time.s_Frame > c.m_Frame && Time.s_Time + 1e-6 >= c.m_Until;
                case Coroutine.Wait.Routine: return ((Coroutine)c.m_WaitFor).m_Done;
                case Coroutine.Wait.Operation: return ((AsyncOperation)c.m_WaitFor).isDone;
                default: return Time.s_Frame > c.m_Frame;
            }
        }

        static void Advance(Coroutine c)
        {
            while (!c.m_Done)
            {
                IEnumerator top = c.m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.m_Done = true;
                    return;
                }
                if (c.m_Done) return;
                if (!more)
                {
                    c.m_Stack.Pop();
                    if (c.m_Stack.Count == 0) c.m_Done = true;
                    continue;
                }
                object y = top.Current;
                c.m_Frame = Time.s_Frame;
                c.m_Stamp = s_Stamp;
                c.m_WaitFor = y;
                switch (y)
                {
                    case WaitForSeconds w:
                        c.m_Wait = Coroutine.Wait.Seconds;
                        c.m_Until = Time.s_Time + w.m_Seconds;
                        return;
                    case WaitForEndOfFrame _:
                        c.m_Wait = Coroutine.Wait.EndOfFrame;
                        return;
                    case Coroutine other:
                        if (other.m_Done) continue;
                        c.m_Wait = Coroutine.Wait.Routine;
                        return;
                    case AsyncOperation _:
                        c.m_Wait = Coroutine.Wait.Operation;
                        return;
                    case IEnumerator nested:
                        c.m_Stack.Push(nested);
                        continue;
                    // Any value not matched above waits one frame here; in Unity a
                    // WaitForFixedUpdate instead waits for the next physics step.
                    default:
                        c.m_Wait = Coroutine.Wait.Frame;
                        return;
                }
            }
        }

        internal static void Reset() => s_All.Clear();
    }
}
