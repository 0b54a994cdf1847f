/*
 * Base for pooled tip widgets shown inside TipsMsgPanel. It stores the owning panel and the tip's
 * type, resets the widget's transform on Init, and hands itself back to the panel for recycling.
 * Subclasses use its scale tween to pop in and out.
 */
using UnityEngine;
using Ixberex;
using System;
using DG.Tweening;
namespace SydaTia.Game
{
    public class TipsBase : MonoBehaviour
    {
        protected TipsMsgPanel m_TipsMsgPanel;
        private TipsType m_TipsType;
        public TipsType TipsItemType
        {
            get
            {
                return m_TipsType;
            }

            set
            {
                m_TipsType = value;
            }
        }

        protected virtual void Awake()
        {

        }
        protected virtual void OnEnable()
        {

        }
        protected virtual void OnDisable()
        {

        }
        /// <summary>
        /// Called every frame by the panel while the tip is listed; empty by default.
        /// </summary>
        public virtual void Trick()
        {

        }
        public virtual void Init(TipsMsgPanel tipsMsgPanel, params object[] parm)
        {
            this.m_TipsMsgPanel = tipsMsgPanel;
            // parm[0] must be the TipsType; the panel finds and recycles tips by this value.
            TipsItemType = (TipsType)parm[0];
            transform.localScale = Vector3.one;
            transform.localEulerAngles = Vector3.zero;
            transform.localPosition = Vector3.zero;
            transform.rectTransform().sizeDelta = Vector3.zero;
        }
        public virtual void Refresh(TipsMsgPanel tipsMsgPanel, params object[] parm)
        {
            this.m_TipsMsgPanel = tipsMsgPanel;
            TipsItemType = (TipsType)parm[0];
        }
        public virtual void RecycleSelf()
        {
            // The panel is set only by Init or Refresh; without it the tip is logged and not
            // recycled.
            if (m_TipsMsgPanel != null)
                m_TipsMsgPanel.Recycle(this);
            else
                Log.e("m_TipsMsgPanel == null  ");
        }
        protected void SetScaleChange(Transform trs, float startScale, float targetScale, Action ac = null)
        {
            // Killing earlier tweens first stops an open and a close animation from fighting over
            // the same transform.
            trs.DOKill();
            trs.localScale = new Vector3(startScale, startScale, startScale);
            trs.DOScale(targetScale, 0.25f).OnComplete(
                () =>
                {
                    if (ac != null)
                        ac();
                }
            );
        }
    }
}
