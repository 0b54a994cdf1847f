// Stand-in of the messaging app's sign-in and share SDK (an outside service): every login succeeds with a fresh code.
using System;
using UnityEngine;

namespace SignIn
{
    public static class WeChatSdk
    {
        static int s_Codes;

        public static void Login(string appId, Action<string> onSuccess, Action<string> onFailed, Action<string> onCancel)
        {
            string code = "wxcode-" + ++s_Codes;
            Debug.Log("SignIn: login code " + code);
            Engine.Post(() => onSuccess?.Invoke(code));
        }

        public static void Share(string title, string desc, string url, Action<bool> onDone)
        {
            Debug.Log("SignIn: share " + title + " " + desc + " " + url);
            Engine.Post(() => onDone?.Invoke(true));
        }
    }
}
