using DG.Tweening;
using UnityEngine;

namespace Ixberex
{
    public static class Anim
    {
        private const float BREATH_SCALE = 1.1f;

        /// <summary>
        /// Endless breathing of target: up to 1.1x and back, each way in half of duration, after delay.
        /// </summary>
        public static void PlayBreathEffect(Transform target, float duration, float delay)
        {
            target.DOKill();
            target.localScale = Vector3.one;
            target.DOScale(BREATH_SCALE, duration * 0.5f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo).SetDelay(delay);
        }
    }
}
