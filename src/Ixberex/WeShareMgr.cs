/*
 * Starts a WeChat sign-in with the app id read in Init and turns the SDK's three callbacks into
 * the static success, failure and cancel events. Init must run before Login, or the SDK gets a
 * null id.
 */
using System;
using SignIn;

namespace Ixberex
{
    /// <summary>
    /// Signs in through the messaging app; the result comes back as one of the static events with
    /// the app's login code (success) or its message.
    /// </summary>
    public class WeShareMgr : TSingleton<WeShareMgr>
    {
        public static event Action<string> OnLoginSuccess;
        public static event Action<string> OnLoginCancle;
        public static event Action<string> OnLoginFailed;

        private string m_AppId;

        public void Init()
        {
            m_AppId = CreditHttpConfig.wxAppid;
            Log.i("WeShareMgr: init " + m_AppId);
        }

        public void Login(LoginType type)
        {
            // Only the WeChat type starts a sign-in; any other type does nothing and raises no
            // event.
            switch (type)
            {
                case LoginType.Wechat:
                    WeChatSdk.Login(m_AppId, RaiseLoginSuccess, RaiseLoginFailed, RaiseLoginCancel);
                    break;
            }
        }

        private static void RaiseLoginSuccess(string code)
        {
            // Static events are null with no subscriber, so each raise checks first.
            if (OnLoginSuccess != null)
            {
                OnLoginSuccess(code);
            }
        }

        private static void RaiseLoginFailed(string msg)
        {
            // A failure is logged even when no one listens.
            Log.w("WeShareMgr: login failed " + msg);
            if (OnLoginFailed != null)
            {
                OnLoginFailed(msg);
            }
        }

        private static void RaiseLoginCancel(string msg)
        {
            if (OnLoginCancle != null)
            {
                OnLoginCancle(msg);
            }
        }
    }
}
