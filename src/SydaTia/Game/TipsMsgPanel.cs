/*
 * Container panel that owns the list of tips on screen. It allocates each tip from the pool by
 * type, parents it under m_Root, initialises and tracks it, ticks every tracked tip each frame
 * while open, and closes itself once the list is empty. Tips come back through Recycle, which
 * removes them from the list and returns their objects to the pool, and closing the panel recycles
 * whatever remains.
 */
using UnityEngine;
using Ixberex;
using System.Collections.Generic;
using System;

namespace SydaTia.Game
{
    public class TipsMsgPanel : AbstractPanel
    {

        [SerializeField]
        private Transform m_Root;

        /// <summary>
        /// Tips currently shown; created by OnUIInit or lazily by the play methods, whichever runs
        /// first.
        /// </summary>
        private List<TipsBase> m_TipsBase;
        public override int sortIndex
        {
            get
            {
                return 10100000;//UI层级
            }
        }
        protected override void OnUIInit()
        {
            if (m_TipsBase == null)
            {
                InitTipsMessage();
            }
        }

        /// <summary>
        /// Gates Update, so ticking and self-closing only happen between OnOpen and OnClose.
        /// </summary>
        bool m_IsOpen = false;
        protected override void OnOpen()
        {
            m_IsOpen = true;
        }
        protected override void OnClose()
        {
            m_IsOpen = false;
            CloseAllTipsShow();
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
        }

        /// <summary>
        /// args[0] 提示的类型
        /// args[1]及更多元素   自定义
        /// </summary>
        /// <param name="args"></param>
        public void PlayTipsMsg(params object[] args)
        {
            if (args == null || args.Length == 0)
            {
                Log.e("args == null    or args.length ==1 ");
                return;
            }
            if (MonoSingleton.isApplicationQuit)
                return;
            if (m_TipsBase == null)
            {
                InitTipsMessage();
            }
            ShowMsg(args);

        }
        /// <summary>
        /// 单次Tips.即相同类型只允许出现一个
        /// 已有相同类型Tips,则刷新.
        /// 没有相同类型的，则新加一个。进行正常Tips流程
        /// </summary>
        /// <param name="args"></param>
        public void PlaySingleTipsMsg(params object[] args)
        {
            if (args == null || args.Length == 0)
            {
                Log.e("args == null    or args.length ==1 ");
                return;
            }
            if (MonoSingleton.isApplicationQuit)
                return;
            if (m_TipsBase == null)
            {
                InitTipsMessage();
            }
            TipsType itemType = (TipsType)args[0];
            // Only the first tip of the same type is checked; if found, it is refreshed in place
            // instead of a second one being shown.
            TipsBase tipsTemp = m_TipsBase.Find((t) => t.TipsItemType == itemType);
            if (tipsTemp == null)
            {
                ShowMsg(args);
            }
            else
            {
                tipsTemp.Refresh(this, args);
            }
        }
        private void ShowMsg(params object[] args)
        {
            TipsType itemType = (TipsType)args[0];
            GameObject obj = GetObjByName(itemType);
            if (obj)
            {
                obj.SetActive(true);
                TipsBase tipsTemp = obj.GetComponent<TipsBase>();
                // The world-position flag has no lasting effect, since Init then resets the local
                // position, rotation and scale.
                obj.transform.SetParent(m_Root, true);
                tipsTemp.Init(this, args);
                m_TipsBase.Add(tipsTemp);
            }
        }
        private void InitTipsMessage()
        {
            m_TipsBase = new List<TipsBase>();
            m_TipsBase.Clear();
        }
        public GameObject GetObjByName(TipsType type)
        {
            string objName = TSingleton<TipsMgr>.S.GetNameByType(type);
            GameObject obj = TMonoSingleton<GameObjectPoolMgr>.S.Allocate(objName);
            if (obj == null)
            {
                Log.e("obj==null   name = " + objName);
            }
            return obj;
        }
        public void Recycle(TipsBase tipsBase)
        {
            // Tips not in the list are ignored, so recycling the same tip twice returns it to the
            // pool only once.
            if (m_TipsBase.Contains(tipsBase))
            {
                m_TipsBase.Remove(tipsBase);
                GameObject obj = tipsBase.gameObject;
                TMonoSingleton<GameObjectPoolMgr>.S.Recycle(obj);
            }

        }
        public void Recycle(TipsType type)
        {
            if (m_TipsBase != null)
            {
                // Iterates backwards because each RecycleSelf removes the tip from this list
                // through Recycle(TipsBase).
                for (int i = m_TipsBase.Count - 1; i >= 0; i--)
                {
                    if (m_TipsBase[i].TipsItemType == type)
                        m_TipsBase[i].RecycleSelf();
                }
            }
        }
        void Update()
        {
            if (m_IsOpen == false)
                return;
            if (m_TipsBase.Count > 0)
            {
                for (int i = 0; i < m_TipsBase.Count; i++)
                {
                    m_TipsBase[i].Trick();
                }
            }
            else
            {
                // The panel closes itself as soon as the last tip is gone, for example after
                // WaitingClose removes the only waiting tip.
                CloseSelfPanel();
            }
        }
        public void CloseAllTipsShow()
        {
            if (m_TipsBase != null && m_TipsBase.Count > 0)
            {
                // Iterates backwards for the same reason as Recycle(TipsType): each recycle
                // shrinks the list.
                for (int i = m_TipsBase.Count - 1; i >= 0; i--)
                {
                    m_TipsBase[i].RecycleSelf();
                }
            }
        }

    }

}
