// Stand-in of DOTween's FloatOptions (the plug-in options type of float tweens).
namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions
    {
    }
}
