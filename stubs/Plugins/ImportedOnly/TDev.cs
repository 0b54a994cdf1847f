// Stand-in of the TDev namespace, which the game only imports.
namespace TDev
{
    internal static class NamespaceMarker
    {
    }
}
