/*
 * Shows a short fuel-gain pop-up that needs no tap. Show sets the "+" text and clears old tweens.
 * FadeUp grows the pop-up over 0.3 s, then rises it 20 units while it fades out, and recycles it
 * when the rise ends.
 */
using UnityEngine;
using Ixberex;
using UnityEngine.UI;
using SydaTia.Game;
using DG.Tweening;

namespace SydaTia.Game
{
    public class WorldUI_PopGas : WorldUIBindPos
    {
        [SerializeField] Image m_ImgGas;
        [SerializeField] Text m_TxtGas;
        

        void Awake()
        {
            transform.localScale = Vector3.zero;
        }

        public void Show(string str)
        {
            m_TxtGas.text = string.Format("+{0}", str);
            transform.localScale = Vector3.zero;
            m_TxtGas.DOKill(false);
            m_ImgGas.DOKill(false);
            transform.DOKill(false);
            FadeUp();
        }

        void FadeUp()
        {
            m_TxtGas.DOFade( 1f, 0.05f);
            m_ImgGas.DOFade(1f, 0.05f);
            transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack)
                .OnComplete(() =>
                {
                    m_ImgGas.DOFade(0f, 0.2f).SetDelay(0.3f);
                    m_TxtGas.DOFade(0f, 0.2f).SetDelay(0.3f);
                    // The fade takes 0.3 s of delay plus 0.2 s, which ends together with this 0.5
                    // s rise, so Hide runs once the pop-up is invisible.
                    transform.DOLocalMoveY(transform.localPosition.y + 20, 0.5f).OnComplete(Hide);
                });
        }

        public void Hide()
        {
            transform.DOKill(false);
            TMonoSingleton<GameObjectPoolMgr>.S.Recycle(gameObject);
        }
    }
}
