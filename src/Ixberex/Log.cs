/*
 * Thin static wrappers that send any object to Unity's console at info, warning or error level.
 */
using UnityEngine;

namespace Ixberex
{
    public static class Log
    {
        public static void i(object msg)
        {
            Debug.Log(msg);
        }

        public static void w(object msg)
        {
            Debug.LogWarning(msg);
        }

        public static void e(object msg)
        {
            Debug.LogError(msg);
        }
    }
}
