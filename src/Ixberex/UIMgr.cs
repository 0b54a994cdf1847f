/*
 * Keeps the open panels, made from the prefabs registered in UIDataTable, in m_OpenPanels in
 * rising sorting order, with each panel's sibling index under the panel root matching its list
 * position, so the last one is the top panel. Open reuses an open singleton, then a cached
 * instance, then a new prefab copy, gives the panel its order and inserts it. ClosePanel first
 * closes the panel's depend panels, then either parks the panel inactive in the per-id cache or
 * destroys it. After each change the top hide mask is applied again by turning GraphicRaycasters
 * on or off. OnSingletonInit must have run before any panel is created, since new panels go under
 * its panel root.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
    /// <summary>
    /// Opens and closes panels by id. A panel is made from its prefab under the panel root and
    /// drawn in sorting order; a singleton panel that is open already is brought to the top and
    /// opened again with the new arguments. A closed panel is kept for reuse while its data allows
    /// a cache, else destroyed. Depend panels (such as the mask behind a popup) sit just below
    /// their owner and close with it.
    /// </summary>
    public class UIMgr : TMonoSingleton<UIMgr>
    {
        /// <summary>
        /// Gap between the orders handed out to panels; it leaves room for a depend panel one below
        /// its owner, e.g. panels at 10 and 20, with a mask for the second at 19.
        /// </summary>
        private const int SORTING_STEP = 10;

        private UIRoot m_UIRoot;
        /// <summary>
        /// Sorted by sortingOrder, rising; the last entry is the top panel.
        /// </summary>
        private List<AbstractPanel> m_OpenPanels = new List<AbstractPanel>();
        /// <summary>
        /// Owner to the panels opened for it through OpenDependPanel; the entry goes away when the
        /// owner closes.
        /// </summary>
        private Dictionary<AbstractPanel, List<AbstractPanel>> m_DependPanels = new Dictionary<AbstractPanel, List<AbstractPanel>>();
        /// <summary>
        /// Per id, the inactive closed panels kept for reuse, at most the registered cacheCount of
        /// them.
        /// </summary>
        private Dictionary<int, List<AbstractPanel>> m_CachePanels = new Dictionary<int, List<AbstractPanel>>();
        /// <summary>
        /// Never goes down: every open without an explicit order advances it by one step, even when
        /// the panel uses its own sortIndex.
        /// </summary>
        private int m_NextSortingOrder = SORTING_STEP;
        private PanelHideMask m_TopPanelHideMask = PanelHideMask.None;

        public UIRoot uiRoot
        {
            get { return m_UIRoot; }
        }

        /// <summary>
        /// UnInteractive turns off the raycasters of the top panel, so it takes no input.
        /// </summary>
        public PanelHideMask topPanelHideMask
        {
            get { return m_TopPanelHideMask; }
            set
            {
                // The setter applies the new mask to the open panels at once.
                m_TopPanelHideMask = value;
                RefreshPanelState();
            }
        }

        public override void OnSingletonInit()
        {
            GameObject root = new GameObject("UIRoot");
            DontDestroyOnLoad(root);
            m_UIRoot = root.AddComponent<UIRoot>();
            m_UIRoot.Init();
        }

        public void OpenPanel<T>(T uiID, Action<AbstractPanel> listener = null, params object[] parms) where T : IConvertible
        {
            // Parent -1 and order -1: no owner, and the panel takes the next free order, so it
            // opens on top.
            Open(uiID.ToInt32(null), -1, -1, listener, parms);
        }

        public void OpenTopPanel<T>(T uiID, Action<AbstractPanel> listener = null, params object[] parms) where T : IConvertible
        {
            OpenPanel(uiID, listener, parms);
        }

        public void OpenDependPanel(AbstractPanel owner, int uiID, int sortIndex)
        {
            // With no sortIndex given the panel goes one below its owner, e.g. owner at 20 puts it
            // at 19, under the owner but over a panel at 10.
            AbstractPanel panel = Open(uiID, owner.uiID, sortIndex >= 0 ? sortIndex : owner.sortingOrder - 1, null, new object[0]);
            if (panel == null)
            {
                return;
            }
            List<AbstractPanel> list;
            if (!m_DependPanels.TryGetValue(owner, out list))
            {
                list = new List<AbstractPanel>();
                m_DependPanels.Add(owner, list);
            }
            // A singleton depend panel opened again is the same instance, so this keeps it from
            // being listed twice.
            if (!list.Contains(panel))
            {
                list.Add(panel);
            }
        }

        public void ClosePanelAsUIID<T>(T uiID) where T : IConvertible
        {
            int id = uiID.ToInt32(null);
            // Iterates over a copy because ClosePanel removes entries, depend panels included,
            // while the loop runs; every open instance with the id is closed.
            foreach (AbstractPanel panel in m_OpenPanels.ToArray())
            {
                if (panel.uiID == id)
                {
                    ClosePanel(panel);
                }
            }
        }

        public AbstractPanel FindPanel<T>(T uiID) where T : IConvertible
        {
            int id = uiID.ToInt32(null);
            // With several instances of one id, the lowest in the order is returned.
            return m_OpenPanels.Find(p => p.uiID == id);
        }

        public T FindTopPanel<T>()
        {
            AbstractPanel top = GetTopPanel();
            // The int id goes through Convert.ChangeType, so T must be a type it can make from an
            // int; with nothing open the default of T is returned.
            return top == null ? default(T) : (T)Convert.ChangeType(top.uiID, typeof(T));
        }

        /// <summary>
        /// The open panels from the top down.
        /// </summary>
        public List<AbstractPanel> GetOpenPanels()
        {
            // A copy, reversed, so index 0 is the top panel and callers cannot change the
            // manager's list.
            List<AbstractPanel> list = new List<AbstractPanel>(m_OpenPanels);
            list.Reverse();
            return list;
        }

        public void SetPanelStateDirtyByPanelId(int panelID)
        {
            AbstractPanel panel = m_OpenPanels.Find(p => p.uiID == panelID);
            if (panel != null)
            {
                ApplyHideMask(panel, panel == GetTopPanel() ? m_TopPanelHideMask : PanelHideMask.None);
            }
        }

        public void ClosePanel(AbstractPanel panel)
        {
            // A panel not open, or closed already, is ignored; this also ends the recursion
            // through depend panels.
            if (panel == null || !m_OpenPanels.Contains(panel))
            {
                return;
            }
            List<AbstractPanel> depends;
            if (m_DependPanels.TryGetValue(panel, out depends))
            {
                // The entry is removed before the depend panels close, so none of them can lead
                // back to it.
                m_DependPanels.Remove(panel);
                foreach (AbstractPanel depend in depends)
                {
                    ClosePanel(depend);
                }
            }
            m_OpenPanels.Remove(panel);
            panel.DoClose();
            PanelData data = UIDataTable.Get(panel.uiID);
            List<AbstractPanel> cache = GetCache(panel.uiID);
            // Keeps the panel only while the pool is below cacheCount: with cacheCount 1 the first
            // closed instance is kept and a second one is destroyed; an unregistered id is always
            // destroyed.
            if (panel != null && data != null && cache.Count < data.cacheCount)
            {
                // Turns the raycasters back on so a cached panel does not come back with the top
                // mask still set.
                ApplyHideMask(panel, PanelHideMask.None);
                panel.gameObject.SetActive(false);
                cache.Add(panel);
            }
            else if (panel != null)
            {
                panel.UnRegisterAllEvent();
                Destroy(panel.gameObject);
            }
            // Another panel may now be on top and must get the mask.
            RefreshPanelState();
        }

        private AbstractPanel Open(int uiID, int parentID, int sortIndex, Action<AbstractPanel> listener, object[] parms)
        {
            PanelData data = UIDataTable.Get(uiID);
            if (data == null)
            {
                // An unregistered id opens nothing, and the listener is not called.
                Log.e("Panel not registered: " + uiID);
                return null;
            }
            // An open singleton is taken out of the list and put back at its new order, which
            // moves it to the top.
            AbstractPanel panel = data.singleton ? m_OpenPanels.Find(p => p.uiID == uiID) : null;
            if (panel != null)
            {
                m_OpenPanels.Remove(panel);
            }
            else
            {
                panel = TakeFromCache(uiID);
                if (panel == null)
                {
                    panel = CreatePanel(data);
                    if (panel == null)
                    {
                        return null;
                    }
                }
            }
            // An explicit order, as depend panels pass, is used as given and leaves the counter
            // alone; else the panel's own sortIndex if set, otherwise the counter, e.g. counter 10
            // gives 10 and becomes 20.
            int order = sortIndex;
            if (order < 0)
            {
                order = panel.sortIndex >= 0 ? panel.sortIndex : m_NextSortingOrder;
                m_NextSortingOrder += SORTING_STEP;
            }
            // InsertByOrder places the panel by its sortingOrder, so the panel's info must be set
            // first.
            panel.SetPanelInfo(uiID, parentID, order);
            InsertByOrder(panel);
            panel.gameObject.SetActive(true);
            RefreshPanelState();
            // The panel is active and the mask refreshed before DoOpen runs; the listener comes
            // last.
            panel.DoOpen(parms);
            if (listener != null)
            {
                listener(panel);
            }
            return panel;
        }

        private AbstractPanel CreatePanel(PanelData data)
        {
            string path = data.fullPath;
            if (path.StartsWith("Resources/"))
            {
                // Resources.Load takes paths under a Resources folder, so "Resources/UI/Shop"
                // becomes "UI/Shop".
                path = path.Substring("Resources/".Length);
            }
            GameObject prefab = Resources.Load<GameObject>(path);
            if (prefab == null)
            {
                Log.e("Panel prefab not found: " + path);
                return null;
            }
            GameObject obj = Instantiate(prefab, m_UIRoot.panelRoot);
            obj.name = prefab.name;
            // A registered type picks that component; without one, the first AbstractPanel on the
            // object.
            AbstractPanel panel = data.panelType != null ? obj.GetComponent(data.panelType) as AbstractPanel : obj.GetComponent<AbstractPanel>();
            if (panel == null)
            {
                Log.e("Panel component not found: " + path);
                // Without a panel component the copy is destroyed and null returned, so Open
                // returns null too.
                Destroy(obj);
            }
            return panel;
        }

        private List<AbstractPanel> GetCache(int uiID)
        {
            List<AbstractPanel> cache;
            if (!m_CachePanels.TryGetValue(uiID, out cache))
            {
                cache = new List<AbstractPanel>();
                m_CachePanels.Add(uiID, cache);
            }
            return cache;
        }

        private AbstractPanel TakeFromCache(int uiID)
        {
            List<AbstractPanel> cache = GetCache(uiID);
            // Drops cached panels whose objects were destroyed, which Unity compares equal to
            // null.
            cache.RemoveAll(p => p == null);
            if (cache.Count == 0)
            {
                return null;
            }
            // The oldest cached panel is reused first.
            AbstractPanel panel = cache[0];
            cache.RemoveAt(0);
            return panel;
        }

        private void InsertByOrder(AbstractPanel panel)
        {
            // The first panel with a higher order; equal orders go after the existing ones, so the
            // newest of a tie is on top. Orders 10, 19, 20 with 15 inserted give index 1.
            int index = m_OpenPanels.FindIndex(p => p.sortingOrder > panel.sortingOrder);
            if (index < 0)
            {
                index = m_OpenPanels.Count;
            }
            m_OpenPanels.Insert(index, panel);
            // Resets every open panel's sibling index to its list position, so draw order follows
            // sorting order.
            for (int i = 0; i < m_OpenPanels.Count; i++)
            {
                m_OpenPanels[i].transform.SetSiblingIndex(i);
            }
        }

        private AbstractPanel GetTopPanel()
        {
            return m_OpenPanels.Count > 0 ? m_OpenPanels[m_OpenPanels.Count - 1] : null;
        }

        private void RefreshPanelState()
        {
            AbstractPanel top = GetTopPanel();
            foreach (AbstractPanel panel in m_OpenPanels)
            {
                // Only the top panel gets the mask; every other one is set back to None.
                ApplyHideMask(panel, panel == top ? m_TopPanelHideMask : PanelHideMask.None);
            }
        }

        private void ApplyHideMask(AbstractPanel panel, PanelHideMask mask)
        {
            // Inactive children are included, and any mask other than UnInteractive turns the
            // raycasters on.
            foreach (GraphicRaycaster raycaster in panel.GetComponentsInChildren<GraphicRaycaster>(true))
            {
                raycaster.enabled = mask != PanelHideMask.UnInteractive;
            }
        }
    }
}
