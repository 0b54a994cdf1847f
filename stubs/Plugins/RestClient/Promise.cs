// Stand-in of the RSG promise library's Promise: settles once, runs its handlers at once when settled.
using System;

namespace RSG
{
    public class Promise : IPromise
    {
        bool m_Settled;
        Exception m_Error;
        Action m_OnResolved;
        Action<Exception> m_OnRejected;

        public void Resolve()
        {
            Settle(null);
        }

        public void Reject(Exception ex)
        {
            Settle(ex);
        }

        public IPromise Catch(Action<Exception> onRejected)
        {
            Promise next = new Promise();
            Listen(next.Resolve, ex => Run(next, () => onRejected(ex)));
            return next;
        }

        // Settles next with the outcome of handler: resolved unless it throws.
        internal static void Run(Promise next, Action handler)
        {
            try
            {
                handler();
            }
            catch (Exception ex)
            {
                next.Reject(ex);
                return;
            }
            next.Resolve();
        }

        void Listen(Action onResolved, Action<Exception> onRejected)
        {
            if (!m_Settled)
            {
                m_OnResolved += onResolved;
                m_OnRejected += onRejected;
            }
            else if (m_Error == null)
            {
                onResolved();
            }
            else
            {
                onRejected(m_Error);
            }
        }

        void Settle(Exception ex)
        {
            // A second Resolve or Reject is ignored here, while RSG's Promise throws a
            // PromiseStateException once the promise has left the pending state.
            if (m_Settled)
            {
                return;
            }
            m_Settled = true;
            m_Error = ex;
            Action resolved = m_OnResolved;
            Action<Exception> rejected = m_OnRejected;
            m_OnResolved = null;
            m_OnRejected = null;
            if (ex == null)
            {
                resolved?.Invoke();
            }
            else
            {
                rejected?.Invoke(ex);
            }
        }
    }
}
