using System;

namespace Ixberex
{
    /// <summary>
    /// Hands the frame loop to plain classes: onUpdate runs in Update, onLateUpdate in LateUpdate.
    /// </summary>
    public class AppLoopMgr : TMonoSingleton<AppLoopMgr>
    {
        public Action onUpdate;
        public Action onLateUpdate;

        private void Update()
        {
            if (onUpdate != null)
            {
                onUpdate();
            }
        }

        private void LateUpdate()
        {
            if (onLateUpdate != null)
            {
                onLateUpdate();
            }
        }
    }
}
