using System;

namespace Ixberex
{
    public class CoreDataMgr : TSingleton<CoreDataMgr>
    {
        /// <summary>
        /// Asks the server time through the health check. An empty answer is asked again up to
        /// retryCount times, retryDelay seconds (real time) apart; then the callback gets it as it is.
        /// </summary>
        public void CommonTimeGet(Action<string> callback, int retryCount, float retryDelay)
        {
            TSingleton<CreditHttpHandler>.S.HealthCheck(time =>
            {
                if (string.IsNullOrEmpty(time) && retryCount > 0)
                {
                    TMonoSingleton<Timer>.S.Post2Really(count => CommonTimeGet(callback, retryCount - 1, retryDelay), retryDelay);
                    return;
                }
                if (null != callback)
                {
                    callback(time);
                }
            });
        }
    }
}
