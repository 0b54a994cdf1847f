// Stand-in of the RSG promise library's IPromise<PromisedT> (bundled with RestClient).
using System;

namespace RSG
{
    public interface IPromise<PromisedT>
    {
        IPromise Then(Action<PromisedT> onResolved);
        IPromise Then(Action<PromisedT> onResolved, Action<Exception> onRejected);
        IPromise<PromisedT> Catch(Action<Exception> onRejected);
    }
}
