using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Settings of the app itself, made before anything else starts.
    /// </summary>
    public class AppConfig : TSingleton<AppConfig>
    {
        private const int FRAME_RATE = 60;

        public void InitAppConfig()
        {
            Application.targetFrameRate = FRAME_RATE;
        }
    }
}
