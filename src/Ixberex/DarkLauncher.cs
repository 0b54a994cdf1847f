using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Switches of features launched only on some installs, read from Resources/Config/DarkLauncher
    /// (one "key=value" a line). A key that is not there gives null.
    /// </summary>
    public class DarkLauncher : TSingleton<DarkLauncher>
    {
        private Dictionary<string, string> m_Values = new Dictionary<string, string>();

        public override void OnSingletonInit()
        {
            TextAsset asset = Resources.Load<TextAsset>("Config/DarkLauncher");
            if (asset == null)
            {
                return;
            }
            foreach (string line in asset.text.Split('\n'))
            {
                int index = line.IndexOf('=');
                if (index > 0)
                {
                    m_Values[line.Substring(0, index).Trim()] = line.Substring(index + 1).Trim();
                }
            }
        }

        public string Get(string key)
        {
            string value;
            return m_Values.TryGetValue(key, out value) ? value : null;
        }
    }
}
