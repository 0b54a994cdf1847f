// Stand-in of the messaging app's sign-in and share SDK (an outside service): every login succeeds with a code that stands for the device's own account.
using System;
using UnityEngine;

namespace SignIn
{
    public static class WeChatSdk
    {
        public static void Login(string appId, Action<string> onSuccess, Action<string> onFailed, Action<string> onCancel)
        {
            string code = "wxcode-" + Engine.settings.androidId;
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
