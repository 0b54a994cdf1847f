// Stand-in of the Unity engine's UnityEngine.SocialPlatforms namespace (imported only; nothing from it is used).
namespace UnityEngine.SocialPlatforms
{
    internal static class SocialPlatformsPlaceholder { }
}
