// Stand-in of DOTween's ease evaluation (DG.Tweening.Core.Easing): the standard formulas of the eases in Ease.
using System;

namespace DG.Tweening.Core.Easing
{
    /// <summary>
    /// Evaluates only the six eases of this stub's Ease, with DOTween's default OutBack overshoot,
    /// where DOTween offers many more.
    /// </summary>
    internal static class EaseManager
    {
        const float BACK = 1.70158f;

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InQuad:
                    return t * t;
                case Ease.OutQuad:
                    return t * (2f - t);
                case Ease.InOutQuad:
                    return t < 0.5f ? 2f * t * t : 1f - (float)Math.Pow(-2f * t + 2f, 2) / 2f;
                case Ease.InOutCubic:
                    return t < 0.5f ? 4f * t * t * t : 1f - (float)Math.Pow(-2f * t + 2f, 3) / 2f;
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * ((BACK + 1f) * t + BACK) + 1f;
                default:
                    return t;
            }
        }
    }
}
