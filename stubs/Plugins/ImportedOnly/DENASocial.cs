// Stand-in of the DENA.Social namespace, which the game only imports.
namespace DENA.Social
{
    internal static class NamespaceMarker
    {
    }
}
