// Stand-in of the Logic namespace, which the game only imports.
namespace Logic
{
    internal static class NamespaceMarker
    {
    }
}
