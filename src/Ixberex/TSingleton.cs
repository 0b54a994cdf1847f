/*
 * Gives each class T one lazily made instance through S and calls OnSingletonInit once, on
 * creation.
 */
namespace Ixberex
{
    /// <summary>
    /// Plain-class singleton: the instance is made on first use of S.
    /// </summary>
    public class TSingleton<T> where T : class, new()
    {
        private static T s_Instance;

        public static T S
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new T();
                    // The cast is null when T does not derive from TSingleton<T>, and the init
                    // hook is then skipped.
                    TSingleton<T> singleton = s_Instance as TSingleton<T>;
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
