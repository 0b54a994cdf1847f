using System;

namespace Ixberex
{
    /// <summary>
    /// What starts a guide: made by class name from the guide row. The guide starts once every
    /// trigger of it is ready (isReady, or the listener called with true).
    /// </summary>
    public interface ITrigger
    {
        bool isReady { get; }

        void SetParam(object[] param);

        void Start(Action<bool, ITrigger> l);

        void Stop();
    }
}
