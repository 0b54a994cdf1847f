/*
 * Turns presses of the left mouse button into drag events on one UI node during a guide step.
 * SetParam keeps a node finder. OnStart resolves the node once, sets the top panel's hide mask to
 * UnInteractive and hooks Update into the app loop's per-frame event; OnFinish undoes both. While
 * hooked, a press sends beginDrag to the node, every frame while the button is held sends drag,
 * and the release sends endDrag. Each event gets a fresh PointerEventData whose position is not
 * set.
 */
using System.Collections.Generic;
using Ixberex;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class ButtonDragCommand : AbstractGuideCommand
    {
        /// <summary>
        /// One raycast buffer shared by all instances; CheckIsTouchInTarget clears it after reading
        /// a non-empty result.
        /// </summary>
        private static List<RaycastResult> m_Result = new List<RaycastResult>();
        private IUINodeFinder m_Finder;
        private Transform m_TargetButton;
        /// <summary>
        /// True from the press frame up to the release frame; it gates both the drag and the
        /// endDrag dispatch.
        /// </summary>
        private bool m_HasDown;

        /// <summary>
        /// param[0] must be an IUINodeFinder; any other value leaves m_Finder null, and the
        /// FindNode call in OnStart then throws.
        /// </summary>
        public override void SetParam(object[] param)
        {
            m_Finder = param[0] as IUINodeFinder;
        }

        protected override void OnStart()
        {
            m_TargetButton = m_Finder.FindNode();
            // With no node found, neither the mask nor the Update hook is set, so the step does
            // nothing on its own.
            if (null == m_TargetButton)
            {
                return;
            }
            
            // OnFinish sets the mask back to None, not to whatever value it had before this line.
            TMonoSingleton<UIMgr>.S.topPanelHideMask = PanelHideMask.UnInteractive;
            TMonoSingleton<AppLoopMgr>.S.onUpdate += Update;
        }

        protected override void OnFinish(bool forceClean)
        {
            TMonoSingleton<UIMgr>.S.topPanelHideMask = PanelHideMask.None;
            TMonoSingleton<AppLoopMgr>.S.onUpdate -= Update;
        }

        void OnClickUpOnTarget()
        {
            ExecuteEvents.Execute(m_TargetButton.gameObject, new PointerEventData(UnityEngine.EventSystems.EventSystem.current), ExecuteEvents.endDragHandler);
        }

        void OnClickDownOnTarget()
        {
            ExecuteEvents.Execute(m_TargetButton.gameObject, new PointerEventData(UnityEngine.EventSystems.EventSystem.current), ExecuteEvents.beginDragHandler);
        }

        void OnDragOnTarget()
        {
            ExecuteEvents.Execute(m_TargetButton.gameObject, new PointerEventData(UnityEngine.EventSystems.EventSystem.current), ExecuteEvents.dragHandler);
        }

        private void Update()
        {
            // Unity's overloaded null check is also true for a node destroyed after start, and in
            // that case Update unhooks itself.
            if (null == m_TargetButton)
            {
                TMonoSingleton<AppLoopMgr>.S.onUpdate -= Update;
                return;
            }
            // m_HasDown is set before the drag check, so the press frame sends both beginDrag and
            // drag.
            if (Input.GetMouseButtonDown(0))
            {
                m_HasDown = true;
                OnClickDownOnTarget();
            }

            if (m_HasDown)
            {
                OnDragOnTarget();
            }

            if (!m_HasDown)
            {
                return;
            }

            // On the release frame, drag has already been sent above, so the order is drag, then
            // endDrag.
            if (Input.GetMouseButtonUp(0))
            {
                m_HasDown = false;
                CheckIsTouchInTarget();
                OnClickUpOnTarget();
            }
        }

        /// <summary>
        /// Raycasts the current mouse position through the GraphicRaycaster found on the target or
        /// its parents; it returns false when there is no raycaster or nothing is hit.
        /// </summary>
        bool CheckIsTouchInTarget()
        {
            PointerEventData eventData = new PointerEventData(UnityEngine.EventSystems.EventSystem.current);
            eventData.position = Input.mousePosition;
            
            var graphicRaycaster = m_TargetButton.GetComponentInParent<GraphicRaycaster>();
            if (null == graphicRaycaster)
            {
                return false;
            }
            graphicRaycaster.Raycast(eventData, m_Result);
            
            if (m_Result.Count == 0)
            {
                return false;
            }

            for (int i = 0; i < m_Result.Count; i++)
            {
            }
            m_Result.Clear();
            
            return false;
        }

        /// <summary>
        /// Walks the hits from last to first and returns true at the first hit whose GameObject
        /// lies under the target node; a null or empty list gives false.
        /// </summary>
        bool IsHitWhiteObject(List<RaycastResult> result)
        {
            if (null == result || result.Count == 0)
                return false;
            for (int i = result.Count - 1; i >= 0; --i)
            {
                var go = result[i].gameObject;
                if (null != go && IsHitWhiteObject(go.transform))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// IsChildOf is also true when tr is the target itself, so a hit on the node counts.
        /// </summary>
        bool IsHitWhiteObject(Transform tr)
        {
            if (tr.IsChildOf(m_TargetButton.transform))
            {
                return true;
            }

            return false;
        }
    }
}
