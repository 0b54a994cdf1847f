// Stand-in of DOTween's TweenerCore<T1, T2, TPlugOptions>, the type of DOTween.To's float tweens.
namespace DG.Tweening.Core
{
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        internal TweenerCore()
        {
        }
    }
}
