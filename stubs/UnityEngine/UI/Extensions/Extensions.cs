// Stand-in of the Unity UI Extensions namespace UnityEngine.UI.Extensions (imported only; nothing from it is used).
namespace UnityEngine.UI.Extensions
{
    internal static class ExtensionsPlaceholder { }
}
