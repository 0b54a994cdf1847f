using UnityEngine;
using SydaTia.Game;

namespace Ixberex
{
    public static class DeviceID
    {
        /// <summary>
        /// The android_id on Android, else the engine's device identifier.
        /// </summary>
        public static string Get()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                return TSingleton<AndroidMgr>.S.GetAndroidID();
            }
            return SystemInfo.deviceUniqueIdentifier;
        }
    }
}
