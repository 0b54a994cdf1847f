/*
 * Shares a title, description and link through WeChatSdk.Share and logs the callback's result.
 */
using SignIn;

namespace Ixberex
{
    public class SocialMgr : TSingleton<SocialMgr>
    {
        public void ShareTextWithURL(string title, string desc, string url)
        {
            WeChatSdk.Share(title, desc, url, ok => Log.i("SocialMgr: shared " + ok));
        }
    }
}
