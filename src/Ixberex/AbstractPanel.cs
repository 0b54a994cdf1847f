/*
 * Holds the id, parent id and sorting order that UIMgr assigns, and runs the one-time init on the
 * first open only. It sends close and dependent-panel requests to the UIMgr singleton, passing
 * itself as the owner. It keeps a list of the events it registered, so UnRegisterAllEvent can
 * remove them together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Base of every panel. UIMgr calls OnUIInit once per instance, then OnOpen and
    /// OnPanelOpen(args) on every open, and OnClose on close. Events registered through
    /// RegisterEvent are removed with UnRegisterAllEvent or when the instance is destroyed.
    /// </summary>
    public abstract class AbstractPanel : MonoBehaviour
    {
        private int m_UIID;
        /// <summary>
        /// -1 means the panel has no parent, and GetParentPanelID then answers with the panel's own
        /// id.
        /// </summary>
        private int m_ParentPanelID = -1;
        private int m_SortingOrder;
        /// <summary>
        /// This flag stays set across closes and reopens, so OnUIInit never runs a second time on
        /// the same instance.
        /// </summary>
        private bool m_IsUIInit;
        private List<KeyValuePair<int, OnEvent>> m_Events = new List<KeyValuePair<int, OnEvent>>();

        public int uiID
        {
            get { return m_UIID; }
        }

        public int sortingOrder
        {
            get { return m_SortingOrder; }
        }

        public virtual int sortIndex
        {
            get { return -1; }
        }

        public void SetPanelInfo(int uiID, int parentPanelID, int sortingOrder)
        {
            m_UIID = uiID;
            m_ParentPanelID = parentPanelID;
            m_SortingOrder = sortingOrder;
        }

        public void DoOpen(object[] args)
        {
            if (!m_IsUIInit)
            {
                // The flag is set before OnUIInit is called, so a reopen started from inside
                // OnUIInit does not run the init again.
                m_IsUIInit = true;
                OnUIInit();
            }
            // OnOpen runs before OnPanelOpen. Base setup, such as AbstractAnimPanel putting the
            // scale back to full, is done before the subclass handles its args.
            OnOpen();
            OnPanelOpen(args);
        }

        public void DoClose()
        {
            OnClose();
        }

        public int GetParentPanelID()
        {
            // With parent 3 and id 7 this returns 3. With parent -1 it returns 7.
            return m_ParentPanelID >= 0 ? m_ParentPanelID : m_UIID;
        }

        public void CloseSelfPanel()
        {
            TMonoSingleton<UIMgr>.S.ClosePanel(this);
        }

        public void OpenDependPanel<T>(T uiID, int sortIndex = -1) where T : IConvertible
        {
            // ToInt32(null) turns an enum or other IConvertible id into the int that UIMgr takes.
            TMonoSingleton<UIMgr>.S.OpenDependPanel(this, uiID.ToInt32(null), sortIndex);
        }

        /// <summary>
        /// This overload never uses T; the int id goes to UIMgr unchanged.
        /// </summary>
        public void OpenDependPanel<T>(int uiID, int sortIndex = -1) where T : IConvertible
        {
            TMonoSingleton<UIMgr>.S.OpenDependPanel(this, uiID, sortIndex);
        }

        public Sprite FindSprite(string spriteName, bool global = true)
        {
            // A global sprite is shared by every panel; otherwise it is looked up beside the panel.
            string path = global ? spriteName : string.Format("{0}/{1}", name, spriteName);
            // For a panel object named ShopPanel, a local sprite "coin" is loaded from the path
            // "ShopPanel/coin".
            return Resources.Load<Sprite>(path);
        }

        public void RegisterEvent<T>(T key, OnEvent fun) where T : IConvertible
        {
            // The pair is kept only when EventSystem accepts the registration, so a refused one is
            // never unregistered later.
            if (TSingleton<EventSystem>.S.Register(key, fun))
            {
                // The key is stored already converted to int. UnRegister then gets the same value
                // that Register was given.
                m_Events.Add(new KeyValuePair<int, OnEvent>(key.ToInt32(null), fun));
            }
        }

        public void UnRegisterAllEvent()
        {
            foreach (KeyValuePair<int, OnEvent> pair in m_Events)
            {
                TSingleton<EventSystem>.S.UnRegister(pair.Key, pair.Value);
            }
            // The list is cleared, so a second call unregisters nothing twice.
            m_Events.Clear();
        }

        public virtual BackKeyCodeResult OnBackKeyDown()
        {
            // By default a panel does not handle the back key; subclasses override this to act on
            // it.
            return BackKeyCodeResult.NONE;
        }

        protected virtual void OnUIInit()
        {
        }

        protected virtual void OnOpen()
        {
        }

        protected virtual void OnPanelOpen(params object[] args)
        {
        }

        protected virtual void OnClose()
        {
        }

        /// <summary>
        /// AbstractAnimPanel calls this when its shrink tween ends.
        /// </summary>
        protected virtual void OnPanelHideComplete()
        {
        }
    }
}
