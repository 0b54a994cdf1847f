/*
 * Animates the rocket character through three states. Reset restores the start position and scale,
 * shows face 1 and the bottom image. OnStart shrinks and lifts the rocket, shows face 2 and the
 * fire animation. OnEnd shows face 3 and hides the fire. Init must run first, because it allocates
 * the sprite loader that ChangeFace uses and records the start position that Reset restores.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SydaTia.Game;

namespace SydaTia.Game
{
    public class RocketMan : MonoBehaviour
    {
        [SerializeField] Image m_ImgFace;
        [SerializeField] Image m_ImgBottom;
        [SerializeField] ImageFrameAnim m_FireAnim;
        private Ixberex.ResLoader m_Loader = null;
        private Vector3 m_LocalPos;
        public void Init()
        {
            m_Loader = Ixberex.ResLoader.Allocate(GetType().Name);
            m_LocalPos = transform.localPosition;
            Reset();
        }

        public void OnStart()
        {
            transform.DOScale(Vector3.one * 0.7f, 1f);
            transform.DOLocalMoveY(transform.localPosition.y + 150f, 1f);
            ChangeFace(2);
            m_ImgBottom.gameObject.SetActive(false);
            m_FireAnim.gameObject.SetActive(true);
        }

        public void OnEnd()
        {
            ChangeFace(3);
            m_FireAnim.gameObject.SetActive(false);
        }

        public void Reset()
        {
            // Running tweens are killed first, so an unfinished OnStart scale or move cannot
            // overwrite the restored position and scale.
            transform.DOKill();
            transform.localPosition = m_LocalPos;
            transform.localScale = Vector3.one;
            ChangeFace(1);
            m_ImgBottom.gameObject.SetActive(true);
            m_FireAnim.gameObject.SetActive(false);
        }

        private void ChangeFace(int type)
        {
            m_ImgFace.sprite = m_Loader.FindSprite("TimePlaySpritesData", string.Format("fei_zbiaoqing_{0}", type));
        }
    }
}
