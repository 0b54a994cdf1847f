using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// The non-generic side of TMonoSingleton: state shared by every MonoBehaviour singleton.
    /// </summary>
    public class MonoSingleton : MonoBehaviour
    {
        public static bool isApplicationQuit = false;
    }
}
