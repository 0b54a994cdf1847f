using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Param "UINode:Panel/child/path": the node at the path under the topmost open panel whose
    /// object is named Panel (the panel itself with no path).
    /// </summary>
    public class UINodeFinder : IUINodeFinder
    {
        private string m_PanelName;
        private string m_Path;

        public UINodeFinder(string param)
        {
            string[] parts = param.Split(new char[] { '/' }, 2);
            m_PanelName = parts[0];
            m_Path = parts.Length > 1 ? parts[1] : null;
        }

        public Transform FindNode()
        {
            foreach (AbstractPanel panel in TMonoSingleton<UIMgr>.S.GetOpenPanels())
            {
                if (panel.name == m_PanelName)
                {
                    return m_Path == null ? panel.transform : panel.transform.Find(m_Path);
                }
            }
            return null;
        }
    }
}
