/*
 * Makes one child node ignore input for the length of a guide step. SetParam finds the parent
 * through the finder in args[0] and the child by the name in args[1], and keeps the child's Image
 * and Colliders. OnStart turns off the Image's raycastTarget and every Collider; OnFinish turns
 * them all back on.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class HideColliderCommand : AbstractGuideCommand
    {
        private Transform trasTarget;
        private Image m_ImgSelf;
        private Collider[] m_ArrCollider;

        public override void SetParam(object[] args)
        {
            trasTarget = (args[0] as IUINodeFinder).FindNode() as Transform;
            string name = args[1].ToString();
            // The node is resolved in SetParam, not in OnStart, so it must already exist when the
            // parameters are set.
            Transform trs = trasTarget.Find(name).transform;
            m_ImgSelf = trs.GetComponent<Image>();
            // GetComponents returns an empty array when there are none, so the loops below then do
            // nothing.
            m_ArrCollider = trs.GetComponents<Collider>();
        }
        
        protected override void OnStart()
        {
            if (m_ImgSelf != null)
            {
                m_ImgSelf.raycastTarget = false;
            }

            if (m_ArrCollider != null)
            {
                for (int i = 0; i < m_ArrCollider.Length; i++)
                {
                    m_ArrCollider[i].enabled = false;
                }
            }
        }

        /// <summary>
        /// Both are set back to on, whatever their state was before the step started.
        /// </summary>
        protected override void OnFinish(bool forceClean)
        {
            if (m_ImgSelf != null)
            {
                m_ImgSelf.raycastTarget = true;
            }

            if (m_ArrCollider != null)
            {
                for (int i = 0; i < m_ArrCollider.Length; i++)
                {
                    m_ArrCollider[i].enabled = true;
                }
            }
        }
    }
}
