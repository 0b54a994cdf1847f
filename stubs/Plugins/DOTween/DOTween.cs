// Stand-in of DOTween's DOTween class: generic float tweens and new sequences.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
    /// <summary>
    /// Only Sequence() and the float overload of To, out of DOTween's many members.
    /// </summary>
    public static class DOTween
    {
        public static Sequence Sequence()
        {
            return TweenManager.NewSequence();
        }

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return TweenManager.Value(new TweenerCore<float, float, FloatOptions>(), null, duration, () => getter(), v => setter(v), endValue, TweenManager.LerpFloat);
        }
    }
}
