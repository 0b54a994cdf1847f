// Stand-in of the RSG promise library's IPromise (bundled with RestClient): a promise without a value.
using System;

namespace RSG
{
    public interface IPromise
    {
        IPromise Catch(Action<Exception> onRejected);
    }
}
