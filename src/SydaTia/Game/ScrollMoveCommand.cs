/*
 * Scrolls a node's ScrollRect by passing a vertical target and a 0.5 duration to DoScrollVertical.
 * The step never calls FinishStep itself.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class ScrollMoveCommand : AbstractGuideCommand
    {
        private IUINodeFinder m_Finder;
        private float m_Val;

        public override void SetParam(object[] pv)
        {
            if (null == pv || pv.Length == 0)
            {
                return;
            }

            m_Finder = pv[0] as IUINodeFinder;
            // Without a second entry, m_Val keeps its default of 0.
            if (pv.Length > 1)
            {
                m_Val = Helper.String2Float(pv[1].ToString());
            }
        }

        protected override void OnStart()
        {
            // With no parameters m_Finder is null, and this call then throws.
            RectTransform rect = m_Finder.FindNode() as RectTransform;
            if (null == rect)
            {
                // If the node is missing or has no ScrollRect, OnStart returns without scrolling.
                return;
            }
            
            ScrollRect scroll = rect.GetComponent<ScrollRect>();
            if (null == scroll)
            {
                return;
            }
            
            scroll.DoScrollVertical(m_Val, 0.5f);
        }

        protected override void OnFinish(bool forceClean)
        {
        }
    }
}
