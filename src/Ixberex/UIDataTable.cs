using System;
using System.Collections.Generic;

namespace Ixberex
{
    /// <summary>
    /// The registry of panels by id. The AB mode in force when a panel is added is kept with it.
    /// </summary>
    public static class UIDataTable
    {
        private static Dictionary<int, PanelData> m_PanelDataMap = new Dictionary<int, PanelData>();
        private static bool m_IsABMode = false;

        public static void SetABMode(bool mode)
        {
            m_IsABMode = mode;
        }

        public static void AddPanelData<T>(T uiID, Type type = null, string path = null, bool singleton = true, int cacheCount = 0) where T : IConvertible
        {
            PanelData data = new PanelData();
            data.uiID = uiID.ToInt32(null);
            data.panelType = type;
            data.path = path;
            data.singleton = singleton;
            data.cacheCount = cacheCount;
            data.isABMode = m_IsABMode;
            m_PanelDataMap[data.uiID] = data;
        }

        public static PanelData Get(int uiID)
        {
            PanelData data;
            m_PanelDataMap.TryGetValue(uiID, out data);
            return data;
        }
    }
}
