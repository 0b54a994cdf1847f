// Stand-in of the Unity engine's UnityEngine.SceneManagement namespace (imported only; nothing from it is used).
namespace UnityEngine.SceneManagement
{
    internal static class SceneManagementPlaceholder { }
}
