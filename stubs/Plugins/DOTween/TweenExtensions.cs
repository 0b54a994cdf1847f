// Stand-in of DOTween's TweenExtensions: killing a tween.
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            t.DoKill(complete);
        }
    }
}
