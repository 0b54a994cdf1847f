using UnityEngine;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// An Image that shows an activity picture from the CDN, kept on disk by CacheImageMgr.
    /// </summary>
    public class CacheImage : MonoBehaviour
    {
        /// <summary>
        /// url is relative to the CDN's activity image folder.
        /// </summary>
        public void SetImage(string url)
        {
            TSingleton<CacheImageMgr>.S.SetCDNIcon(GetComponent<Image>(), url);
        }
    }
}
