// Stand-in of the Unity engine's Android Java bridge: a device that answers the Java calls the game makes from EngineSettings.
using System;

namespace UnityEngine
{
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject : IDisposable
    {
        protected readonly string m_ClassName;

        /// <summary>
        /// The arguments are ignored and no Java object is created, while Unity builds the Java
        /// object through JNI.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args) { m_ClassName = className; }

        public T Call<T>(string methodName, params object[] args) => (T)Answer(methodName, "", args);
        public void Call(string methodName, params object[] args) => Answer(methodName, "", args);
        public T CallStatic<T>(string methodName, params object[] args) => (T)Answer(methodName, "static ", args);
        public void CallStatic(string methodName, params object[] args) => Answer(methodName, "static ", args);
        public T Get<T>(string fieldName) => (T)Answer(fieldName, "field ", null);
        public T GetStatic<T>(string fieldName) => (T)Answer(fieldName, "static field ", null);
        /// <summary>
        /// Does nothing here, while Unity's Dispose releases its reference to the Java object.
        /// </summary>
        public void Dispose() { }

        object Answer(string member, string kind, object[] args)
        {
            EngineSettings s = Engine.settings;
            switch (kind + m_ClassName + "." + member)
            {
                case "static field com.unity3d.player.UnityPlayer.currentActivity":
                    return new AndroidJavaObject("android.app.Activity");
                case "android.app.Activity.getContentResolver":
                    return new AndroidJavaObject("android.content.ContentResolver");
                case "android.app.Activity.getPackageManager":
                    return new AndroidJavaObject("android.content.pm.PackageManager");
                case "android.content.pm.PackageManager.getPackageInfo":
                    if (args.Length != 2 || (string)args[0] != s.identifier) throw new AndroidJavaException("android.content.pm.PackageManager$NameNotFoundException: " + (args.Length > 0 ? args[0] : null));
                    return new AndroidJavaObject("android.content.pm.PackageInfo");
                case "field android.content.pm.PackageInfo.versionCode":
                    return s.versionCode;
                case "field android.content.pm.PackageInfo.versionName":
                    return s.version;
                case "static android.provider.Settings$Secure.getString":
                    return args.Length == 2 && (string)args[1] == "android_id" ? s.androidId : null;
            }
            throw new AndroidJavaException("java.lang.NoSuchMethodError: no " + kind + "member " + member + " in class " + m_ClassName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
