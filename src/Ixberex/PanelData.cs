using System;

namespace Ixberex
{
    /// <summary>
    /// How a panel is made: its prefab path (PREFIX_PATH filled with the relative path), whether it
    /// is a singleton, how many closed instances are kept, and the load mode it was added under.
    /// </summary>
    public class PanelData
    {
        public static string PREFIX_PATH = "Resources/UI/Panels/{0}";

        public int uiID;
        public Type panelType;
        public string path;
        public bool singleton;
        public int cacheCount;
        public bool isABMode;

        public string fullPath
        {
            get { return string.Format(PREFIX_PATH, path); }
        }
    }
}
