using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// Param "Grid:1" of a guide step: the first occupied slot of the open board ("Grid:0": the
    /// last one); null while the board is closed or empty.
    /// </summary>
    public class GridFinder : IUINodeFinder
    {
        private string m_Index;

        public GridFinder(string index)
        {
            m_Index = index;
        }

        public Transform FindNode()
        {
            GamingPanel panel = TMonoSingleton<UIMgr>.S.FindPanel(UIID.GamingPanel) as GamingPanel;
            return panel == null ? null : panel.FindGrid(m_Index);
        }
    }
}
