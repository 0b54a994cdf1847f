/*
 * Lifts three UI nodes above a highlight mask panel during a guide step. SetParam takes three node
 * finders and a child path. OnStart resolves the nodes, the third through the path, and gives each
 * one a Canvas and a GraphicRaycaster, recording what was there before. It then opens
 * HighlightMaskPanel with OnSortingOrderUpdate as its callback. That callback places the nodes
 * just above the panel's order and starts a 0.1 second timer loop that keeps reapplying the
 * orders. OnFinish closes the panel, removes what was added, restores the saved orders and nulls
 * m_LstCanvas, which ends the loop.
 */
using System;
using System.Collections.Generic;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class RecyclelightUIsCommand : AbstractGuideCommand
    {
        /// <summary>
        /// Filled by SetParam; OnStart treats entries 0 and 1 as the nodes themselves and every
        /// later entry as a parent searched with path.
        /// </summary>
        private List<IUINodeFinder> m_Finders = new List<IUINodeFinder>();
        /// <summary>
        /// Never changed after this, so OnFinish always closes the mask panel.
        /// </summary>
        private bool m_NeedClose = true;
        private List<Canvas> m_LstCanvas;
        private Canvas m_Canvas;
        private List<GraphicRaycaster> m_LstRayCaster = new List<GraphicRaycaster>();
        private GraphicRaycaster m_GraphicRaycaster;
        private bool m_IsCreateGraphicRaycaster;
        private int m_CanvasPreSortingOrder = -1;
        private List<int> m_LstCanvasPreSortingOrder = new List<int>();
        private int m_PanelOrder;
        private string path = "";
        
        public override void SetParam(object[] pv)
        {
            if (pv.Length == 0)
            {
                Log.w("HighlightUICommand Init With Invalid Param.");
                return;
            }
            // Needs at least four entries, three finders then the path at pv[3]; a non-empty array
            // that is shorter throws IndexOutOfRangeException.
            for (int i = 0; i < 3; i++)
            {
                m_Finders.Add(pv[i] as IUINodeFinder);
            }
            path = pv[3].ToString();
        }
        protected override void OnStart()
        {
            m_LstCanvas = new List<Canvas>();
            m_LstCanvasPreSortingOrder.Clear();
            RectTransform rect = null;
            
            for (int i = 0; i < m_Finders.Count; i++)
            {
                if (i < 2)
                {
                    rect = m_Finders[i].FindNode() as RectTransform;
                }
                else
                {
                    // ?. turns a missing parent into null instead of throwing, and Find gives null
                    // for a missing child.
                    rect = (m_Finders[i].FindNode() as RectTransform)?.Find(path) as RectTransform;
                }
                if (null == rect)
                {
                    // Returning here skips opening the mask panel, but canvases already added for
                    // earlier nodes stay in m_LstCanvas for OnFinish to undo.
                    return;
                }
                
                m_Canvas = rect.GetComponent<Canvas>();
                if (null == m_Canvas)
                {
                    m_Canvas = rect.gameObject.AddComponent<Canvas>();
                    m_Canvas.overrideSorting = true;
                    // -1 marks a Canvas added here, to be destroyed on finish. Each canvas keeps
                    // its own value, in the list beside m_LstCanvas.
                    m_CanvasPreSortingOrder = -1;
                }
                else
                {
                    m_CanvasPreSortingOrder = m_Canvas.sortingOrder;
                }
                m_LstCanvas.Add(m_Canvas);
                m_LstCanvasPreSortingOrder.Add(m_CanvasPreSortingOrder);
            
                m_GraphicRaycaster = rect.GetComponent<GraphicRaycaster>();
                if (null == m_GraphicRaycaster)
                {
                    m_IsCreateGraphicRaycaster = true;
                    m_GraphicRaycaster = rect.gameObject.AddComponent<GraphicRaycaster>();
                    m_LstRayCaster.Add(m_GraphicRaycaster);
                
                    AbstractPanel panel = rect.GetComponentInParent<AbstractPanel>();
                    if (panel != null)
                    {
                        // A newly added raycaster also marks the owning panel's state dirty in
                        // UIMgr.
                        TMonoSingleton<UIMgr>.S.SetPanelStateDirtyByPanelId(panel.GetParentPanelID());   
                    }
                }
            }
            
            // The mask panel reports its sorting order through this callback, and the nodes are
            // layered against that order there.
            var cb = new Action<int>(OnSortingOrderUpdate);
            TMonoSingleton<UIMgr>.S.OpenTopPanel(EngineUI.HighlightMaskPanel, null, cb);
        }

        /// <summary>
        /// Example: a panel order of 10 gives canvases 0 and 1 an order of 12 and canvas 2 an order
        /// of 11, so the third node sits between the mask and the other two.
        /// </summary>
        protected void OnSortingOrderUpdate(int panelOrder)
        {
            if (null != m_LstCanvas)
            {
                for (int i = 0; i < m_LstCanvas.Count; i++)
                {
                    m_PanelOrder = panelOrder;
                    m_LstCanvas[i].overrideSorting = true;
                    if (i == 2)
                    {
                        m_LstCanvas[i].sortingOrder = m_PanelOrder + 1; 
                    }
                    else
                    {
                        m_LstCanvas[i].sortingOrder = m_PanelOrder + 2; 
                    }
                }
                // Each call of this callback starts its own OnTimeReach loop.
                TMonoSingleton<Timer>.S.Post2Scale(OnTimeReach,0.1f);
            }
        }

        /// <summary>
        /// Reapplies the same orders every 0.1 seconds of scaled time and reschedules itself; it
        /// stops only once OnFinish has set m_LstCanvas to null.
        /// </summary>
        private void OnTimeReach(int count)
        {
            if (null != m_LstCanvas)
            {
                for (int i = 0; i < m_LstCanvas.Count; i++)
                {
                    m_LstCanvas[i].overrideSorting = true;
                    if (i == 2)
                    {
                        m_LstCanvas[i].sortingOrder = m_PanelOrder + 1;
                    }
                    else
                    {
                        m_LstCanvas[i].sortingOrder = m_PanelOrder + 2;
                    }
                }
                
                TMonoSingleton<Timer>.S.Post2Scale(OnTimeReach, 0.1f);
            }
        }
        
        protected override void OnFinish(bool forceClean)
        {
            // The non-short-circuit | gives the same result as || here, since both operands are
            // plain bools.
            if (m_NeedClose | forceClean)
            {
                TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(EngineUI.HighlightMaskPanel);
            }

            // Only the raycasters added here are listed and destroyed; ones found on a node stay.
            for (int i = 0; i < m_LstRayCaster.Count; i++)
            {
                GameObject.Destroy(m_LstRayCaster[i]);
            }
            m_LstRayCaster.Clear();
            
            if (null != m_LstCanvas)
            {
                for (int i = 0; i < m_LstCanvas.Count; i++)
                {
                    // Index i pairs each canvas with its saved order, since both lists grew
                    // together in OnStart.
                    if (m_LstCanvasPreSortingOrder[i] >= 0)
                    {
                        m_LstCanvas[i].sortingOrder = m_LstCanvasPreSortingOrder[i];
                    }
                    else
                    {
                        GameObject.Destroy(m_LstCanvas[i]);
                    }
                }
                // Nulling the list ends the OnTimeReach loop at its next tick and makes a repeated
                // finish skip this block.
                m_LstCanvas = null;   
            }
        }
    }
}
