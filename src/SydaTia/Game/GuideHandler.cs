/*
 * Runs a tutorial pointer. Show turns on the hand, pin and line and moves the hand downward in an
 * endless loop. Hide stops that loop and puts the hand back at the position Show saved, so Show
 * must run before Hide.
 */
using UnityEngine;
using Ixberex;
using UnityEngine.UI;
using DG.Tweening;

namespace SydaTia.Game
{
    public class GuideHandler : WorldUIBindPos
    {
        [SerializeField] ImageFrameAnim m_Hand;
        [SerializeField] Image m_HandImg;
        [SerializeField] Image m_Point; //图钉
        [SerializeField] Image m_Line;
        Vector3 m_InitPos;

        void Awake()
        {
            m_Hand.gameObject.SetActive(false);
            m_Point.gameObject.SetActive(false);
            m_Line.gameObject.SetActive(false);
        }
        public void Show()
        {
            m_Hand.gameObject.SetActive(true);
            // Saved before the move tween starts, so Hide can reset the hand to this position.
            m_InitPos = m_Hand.transform.localPosition;

            m_Hand.Play(false);
            m_Point.gameObject.SetActive(true);
            m_Line.gameObject.SetActive(true);
            // Moves to local Y -200 over one second, then jumps back and starts again; -1 loops
            // forever.
            m_Hand.transform.DOLocalMoveY(-200f, 1f).SetLoops(-1, LoopType.Restart);

        }

        public void Hide()
        {
            m_Hand.transform.DOKill(false);
            m_Hand.transform.localPosition = m_InitPos;
            m_Hand.gameObject.SetActive(false);
            m_Point.gameObject.SetActive(false);
            m_Line.gameObject.SetActive(false);
        }

        void OnHandClick(bool rev)
        {
          
        }
     
    }
}
