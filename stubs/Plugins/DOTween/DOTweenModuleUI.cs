// Stand-in of DOTween's UI module: colour and fade tweens of UI graphics (Image, Text).
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Only fade and colour tweens of any Graphic, out of the many in DOTween's UI module.
    /// </summary>
    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return TweenManager.Value(new Tweener(), target, duration, () => target.color.a, a =>
            {
                Color c = target.color;
                c.a = a;
                target.color = c;
            }, endValue, TweenManager.LerpFloat);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return TweenManager.Value(new Tweener(), target, duration, () => target.color, c => target.color = c, endValue, TweenManager.LerpColor);
        }
    }
}
