using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
    /// <summary>
    /// While enabled, the Button on its object pops (a short scale up and back) when clicked.
    /// </summary>
    public class PopButton : MonoBehaviour
    {
        private const float POP_SCALE = 1.1f;
        private const float POP_TIME = 0.1f;

        private void Awake()
        {
            GetComponent<Button>().onClick.AddListener(OnClick);
        }

        private void OnClick()
        {
            if (!enabled)
            {
                return;
            }
            transform.DOKill();
            transform.localScale = Vector3.one;
            transform.DOScale(POP_SCALE, POP_TIME).SetLoops(2, LoopType.Yoyo);
        }
    }
}
