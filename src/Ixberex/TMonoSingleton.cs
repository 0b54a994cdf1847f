using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// MonoBehaviour singleton: on first use of S the instance is found in the scene or made on a
    /// GameObject of its own, kept across scenes.
    /// </summary>
    public class TMonoSingleton<T> : MonoSingleton where T : MonoSingleton
    {
        private static T s_Instance;

        public static T S
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = FindObjectOfType<T>();
                    if (s_Instance == null)
                    {
                        GameObject obj = new GameObject(typeof(T).Name);
                        DontDestroyOnLoad(obj);
                        s_Instance = obj.AddComponent<T>();
                    }
                    TMonoSingleton<T> singleton = s_Instance as TMonoSingleton<T>;
                    if (singleton != null)
                    {
                        singleton.OnSingletonInit();
                    }
                }
                return s_Instance;
            }
        }

        public virtual void OnSingletonInit()
        {
        }
    }
}
