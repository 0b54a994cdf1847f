// Stand-in of the RSG promise library's Promise<PromisedT>: settles once with a value or an error.
using System;

namespace RSG
{
    public class Promise<PromisedT> : IPromise<PromisedT>
    {
        bool m_Settled;
        PromisedT m_Value;
        Exception m_Error;
        Action<PromisedT> m_OnResolved;
        Action<Exception> m_OnRejected;

        public void Resolve(PromisedT value)
        {
            Settle(value, null);
        }

        public void Reject(Exception ex)
        {
            Settle(default(PromisedT), ex);
        }

        public IPromise Then(Action<PromisedT> onResolved)
        {
            return Then(onResolved, null);
        }

        // The returned promise resolves once the handler that ran returns, and rejects if it throws or
        // if this one rejects with no onRejected.
        public IPromise Then(Action<PromisedT> onResolved, Action<Exception> onRejected)
        {
            Promise next = new Promise();
            Listen(v => Promise.Run(next, () => onResolved(v)), ex =>
            {
                if (onRejected == null)
                {
                    next.Reject(ex);
                }
                else
                {
                    Promise.Run(next, () => onRejected(ex));
                }
            });
            return next;
        }

        public IPromise<PromisedT> Catch(Action<Exception> onRejected)
        {
            Promise<PromisedT> next = new Promise<PromisedT>();
            Listen(next.Resolve, ex =>
            {
                try
                {
                    onRejected(ex);
                }
                catch (Exception e)
                {
                    next.Reject(e);
                    return;
                }
                next.Resolve(default(PromisedT));
            });
            return next;
        }

        void Listen(Action<PromisedT> onResolved, Action<Exception> onRejected)
        {
            if (!m_Settled)
            {
                m_OnResolved += onResolved;
                m_OnRejected += onRejected;
            }
            else if (m_Error == null)
            {
                onResolved(m_Value);
            }
            else
            {
                onRejected(m_Error);
            }
        }

        void Settle(PromisedT value, Exception ex)
        {
            // A second Resolve or Reject is ignored here, while RSG's Promise<PromisedT> throws a
            // PromiseStateException once the promise is no longer pending.
            if (m_Settled)
            {
                return;
            }
            m_Settled = true;
            m_Value = value;
            m_Error = ex;
            Action<PromisedT> resolved = m_OnResolved;
            Action<Exception> rejected = m_OnRejected;
            m_OnResolved = null;
            m_OnRejected = null;
            if (ex == null)
            {
                resolved?.Invoke(value);
            }
            else
            {
                rejected?.Invoke(ex);
            }
        }
    }
}
