using DG.Tweening;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// A panel that shrinks away: HideSelfWithAnim scales it down, then calls OnPanelHideComplete,
    /// where the panel closes itself. Each open shows it at full size again.
    /// </summary>
    public abstract class AbstractAnimPanel : AbstractPanel
    {
        private const float HIDE_DURATION = 0.2f;

        protected override void OnOpen()
        {
            transform.DOKill();
            transform.localScale = Vector3.one;
        }

        public void HideSelfWithAnim()
        {
            transform.DOKill();
            transform.DOScale(Vector3.zero, HIDE_DURATION).OnComplete(OnPanelHideComplete);
        }
    }
}
